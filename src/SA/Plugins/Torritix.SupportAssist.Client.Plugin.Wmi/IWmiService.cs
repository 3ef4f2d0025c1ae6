namespace Torritix.SupportAssist.Client.Plugin.Wmi
{
    /// <summary>
    /// Publishes and clears application information in WMI.
    /// </summary>
    public interface IWmiService
    {
        /// <summary>
        /// Logs the system info.
        /// </summary>
        void LogSystemInformation();

        /// <summary>
        /// Clears the system info log
        /// </summary>
        void ClearSystemInformation();

        /// <summary>
        /// Updates the registration details.
        /// </summary>
        void LogRegistrationDetails(bool logErrorCode);

        /// <summary>
        /// Clears the registration log
        /// </summary>
        void ClearRegistrationLogs();

        /// <summary>
        /// Logs the case info.
        /// </summary>
        void LogCaseInformation(string caseId);

        /// <summary>
        /// Clears the Case info log
        /// </summary>
        void ClearCaseInformation();

        /// <summary>
        /// Logs the alert info.
        /// </summary>
        void LogAlertInformation();

        /// <summary>
        /// Clears the alert info log
        /// </summary>
        void ClearAlertInformation();

        /// <summary>
        /// Clears the installer info log
        /// </summary>
        void ClearInstallerInformation();

        /// <summary>
        /// Gets the device SKU
        /// </summary>
        string GetDeviceSku();

        /// <summary>
        /// Checks whether the local system has the SupportAssist namespace installed.
        /// </summary>
        bool IsWmiInstalled();

        /// <summary>
        /// Compile a MOF file
        /// </summary>
        bool CompileMof(string mofFileName);
    }
}
