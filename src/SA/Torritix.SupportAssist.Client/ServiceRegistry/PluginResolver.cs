/*
 * Resolves an internal plug-in by asking the given agent for the object registered under the
 * published interface type.
 */
using System;
using Torritix.Client.Framework.Interfaces;

namespace Torritix.SupportAssist.Client.ServiceRegistry
{
    /// <inheritdoc />
    public class PluginResolver : IPluginResolver
    {
        /// <inheritdoc />
        public object GetInternalPlugin(IAgent agent, Type publishedInterface)
        {
            return agent.GetPlugin(publishedInterface);
        }
    }
}
