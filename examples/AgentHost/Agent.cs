using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Interfaces;
using Torritix.SupportAssist.Client.AgentContracts;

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
        /// Creates an agent whose central data store and policy manager serve what the data file holds.
        /// </summary>
        public static Agent Load(string dataFile)
        {
            string data = File.ReadAllText(dataFile);
            var options = new JsonSerializerOptions { Converters = { new JsonStringEnumConverter() } };
            var agent = new Agent();
            agent._plugins[typeof(ICentralDataStore)] = JsonSerializer.Deserialize<CentralDataStore>(data, options);
            agent._plugins[typeof(IPolicyManager)] = JsonSerializer.Deserialize<PolicyManager>(data, options);
            return agent;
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
