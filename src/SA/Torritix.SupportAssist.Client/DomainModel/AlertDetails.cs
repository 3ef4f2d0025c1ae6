namespace Torritix.SupportAssist.Client.DomainModel
{
    /// <summary>
    /// An alert raised on this device.
    /// </summary>
    public class AlertDetails
    {
        /// <summary>
        /// Gets or sets the alert id.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the trap id.
        /// </summary>
        public string TrapId { get; set; }

        /// <summary>
        /// Gets or sets the event id.
        /// </summary>
        public string EventId { get; set; }

        /// <summary>
        /// Gets or sets the alert's message.
        /// </summary>
        public string AlertMessage { get; set; }

        /// <summary>
        /// Gets or sets when the alert was raised, as a Unix time stamp in seconds.
        /// </summary>
        public long AlertTimeStamp { get; set; }

        /// <summary>
        /// Gets or sets the id of the case opened for the alert, if any.
        /// </summary>
        public string CaseId { get; set; }
    }
}
