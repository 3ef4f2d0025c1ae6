using System;
using Torritix.Client.Framework.Interfaces;

namespace Torritix.SupportAssist.Client.ServiceRegistry
{
    /// <summary>
    /// Finds the other plug-ins loaded by the agent.
    /// </summary>
    public interface IPluginResolver
    {
        /// <summary>
        /// Gets the loaded plug-in that publishes the given interface, or null.
        /// </summary>
        object GetInternalPlugin(IAgent agent, Type publishedInterface);
    }
}
