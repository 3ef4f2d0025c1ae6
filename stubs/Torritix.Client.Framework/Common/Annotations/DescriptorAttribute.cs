// Stand-in for the agent framework's contract, which the SupportAssist agent provides.
using System;

namespace Torritix.Client.Framework.Common.Annotations
{
    /// <summary>
    /// Describes a plug-in.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DescriptorAttribute : Attribute
    {
        /// <summary>
        /// Gets or sets the plug-in's description.
        /// </summary>
        public string Description { get; set; }
    }
}
