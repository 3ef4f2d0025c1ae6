// Stand-in for the agent framework's contract, which the SupportAssist agent provides.
using System;

namespace Torritix.Client.Framework.Common
{
    /// <summary>
    /// The arguments of an event that the agent raises.
    /// </summary>
    public class EventManagerArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the data that the event carries.
        /// </summary>
        public object Tag { get; set; }
    }
}
