using System;
using System.Collections.Generic;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Interfaces;

namespace AgentHost
{
    /// <summary>
    /// The agent's part: keeps the event handlers and the loaded plug-ins, and raises events.
    /// </summary>
    public class Agent : IAgent
    {
        private readonly Dictionary<string, EventHandler<EventManagerArgs>> _handlers = new();
        private readonly Dictionary<Type, object> _plugins = new();

        /// <summary>
        /// Loads a plug-in that publishes the given interface.
        /// </summary>
        public void AddPlugin(Type publishedInterface, object plugin)
        {
            _plugins[publishedInterface] = plugin;
        }

        /// <inheritdoc />
        public object GetPlugin(Type publishedInterface)
        {
            return _plugins.GetValueOrDefault(publishedInterface);
        }

        /// <inheritdoc />
        public void RegisterForEvent(string eventName, EventHandler<EventManagerArgs> handler)
        {
            _handlers[eventName] = _handlers.GetValueOrDefault(eventName) + handler;
        }

        /// <inheritdoc />
        public void UnregisterForEvent(string eventName, EventHandler<EventManagerArgs> handler)
        {
            _handlers[eventName] = _handlers.GetValueOrDefault(eventName) - handler;
        }

        /// <summary>
        /// Raises an event to its handlers with the given tag.
        /// </summary>
        public void RaiseEvent(string eventName, object tag)
        {
            _handlers.GetValueOrDefault(eventName)?.Invoke(this, new EventManagerArgs { Tag = tag });
        }
    }
}
