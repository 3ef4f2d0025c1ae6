// Stand-in for the agent framework's contract, which the SupportAssist agent provides.
using System;

namespace Torritix.Client.Framework.Common.Annotations
{
    /// <summary>
    /// Marks a class as a plug-in of the agent.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class PluginAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PluginAttribute"/> class.
        /// </summary>
        public PluginAttribute(string id, string name)
        {
            Id = id;
            Name = name;
        }

        /// <summary>
        /// Gets the plug-in's id.
        /// </summary>
        public string Id { get; }

        /// <summary>
        /// Gets the plug-in's name.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Gets or sets the plug-in's version.
        /// </summary>
        public string Version { get; set; }
    }
}
