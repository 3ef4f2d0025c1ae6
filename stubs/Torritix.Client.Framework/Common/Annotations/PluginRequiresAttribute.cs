// Stand-in for the agent framework's contract, which the SupportAssist agent provides.
using System;

namespace Torritix.Client.Framework.Common.Annotations
{
    /// <summary>
    /// Names a plug-in that a plug-in requires.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class PluginRequiresAttribute : Attribute
    {
        /// <summary>
        /// Gets or sets the id of the required plug-in.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the version of the required plug-in.
        /// </summary>
        public string Version { get; set; }
    }
}
