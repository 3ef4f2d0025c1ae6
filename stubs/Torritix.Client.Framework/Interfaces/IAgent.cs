// Stand-in for the agent framework's contract, which the SupportAssist agent provides.
using System;
using Torritix.Client.Framework.Common;

namespace Torritix.Client.Framework.Interfaces
{
    /// <summary>
    /// The agent that loads the plug-ins, raises their events and publishes their interfaces.
    /// </summary>
    public interface IAgent
    {
        /// <summary>
        /// Registers a handler for the event of the given name.
        /// </summary>
        void RegisterForEvent(string eventName, EventHandler<EventManagerArgs> handler);

        /// <summary>
        /// Unregisters a handler from the event of the given name.
        /// </summary>
        void UnregisterForEvent(string eventName, EventHandler<EventManagerArgs> handler);

        /// <summary>
        /// Gets the loaded plug-in that publishes the given interface, or null.
        /// </summary>
        object GetPlugin(Type publishedInterface);
    }
}
