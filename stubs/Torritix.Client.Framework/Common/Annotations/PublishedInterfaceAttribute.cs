// Stand-in for the agent framework's contract, which the SupportAssist agent provides.
using System;

namespace Torritix.Client.Framework.Common.Annotations
{
    /// <summary>
    /// Names the interface through which other plug-ins call a plug-in.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class PublishedInterfaceAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PublishedInterfaceAttribute"/> class.
        /// </summary>
        public PublishedInterfaceAttribute(Type interfaceType)
        {
            InterfaceType = interfaceType;
        }

        /// <summary>
        /// Gets the published interface.
        /// </summary>
        public Type InterfaceType { get; }
    }
}
