namespace Torritix.SupportAssist.Client.DomainModel
{
    /// <summary>
    /// A support case.
    /// </summary>
    public class CaseDetails
    {
        /// <summary>
        /// Gets or sets the case id.
        /// </summary>
        public string CaseId { get; set; }

        /// <summary>
        /// Gets or sets the case's title.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets the kind of service request.
        /// </summary>
        public EServiceRequestType ServiceRequestType { get; set; }

        /// <summary>
        /// Gets or sets the status, the name of an <see cref="ECaseStatus"/>.
        /// </summary>
        public string Status { get; set; }

        /// <summary>
        /// Gets or sets when the case was created, as a Unix time stamp in seconds.
        /// </summary>
        public string CreatedOn { get; set; }
    }
}
