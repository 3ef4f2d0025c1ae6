// Stand-in for the agent framework's contract, which the SupportAssist agent provides.
using System;

namespace Torritix.Client.Framework.Common.Annotations
{
    /// <summary>
    /// Names the publisher of a plug-in.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class PublisherAttribute : Attribute
    {
        /// <summary>
        /// Gets or sets the publisher's name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the publisher's website.
        /// </summary>
        public string Website { get; set; }

        /// <summary>
        /// Gets or sets the publisher's support contact.
        /// </summary>
        public string Support { get; set; }
    }
}
