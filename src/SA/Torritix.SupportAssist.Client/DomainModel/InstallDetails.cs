namespace Torritix.SupportAssist.Client.DomainModel
{
    /// <summary>
    /// The details of the client's installation.
    /// </summary>
    public class InstallDetails
    {
        /// <summary>
        /// Gets or sets the installed version.
        /// </summary>
        public string Version { get; set; }
    }
}
