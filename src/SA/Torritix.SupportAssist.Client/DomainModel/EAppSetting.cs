namespace Torritix.SupportAssist.Client.DomainModel
{
    /// <summary>
    /// The application settings.
    /// </summary>
    public enum EAppSetting
    {
        /// <summary>
        /// The company address; set once the client is configured.
        /// </summary>
        COMPANY_ADDRESS
    }
}
