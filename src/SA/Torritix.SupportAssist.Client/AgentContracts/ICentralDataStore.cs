using System.Collections.Generic;
using System.Threading.Tasks;
using Torritix.SupportAssist.Client.DomainModel;

namespace Torritix.SupportAssist.Client.AgentContracts
{
    /// <summary>
    /// The client's data store, published by the central data store plug-in.
    /// </summary>
    public interface ICentralDataStore
    {
        /// <summary>
        /// Gets the details of this device.
        /// </summary>
        Task<DeviceDetails> GetDeviceDetailsAsync();

        /// <summary>
        /// Gets the response of the device's registration.
        /// </summary>
        Task<RegisterResponse> GetRegistrationDetailsAsync();

        /// <summary>
        /// Gets the error of the last registration, if any.
        /// </summary>
        Task<RegistrationError> GetRegistrationErrorAsync();

        /// <summary>
        /// Gets the value of an application setting.
        /// </summary>
        Task<string> GetAppSettingsValueAsync(EAppSetting setting);

        /// <summary>
        /// Gets the warranty of this device.
        /// </summary>
        Task<WarrantyDetails> GetWarrantyAsync();

        /// <summary>
        /// Gets the details of the client's installation.
        /// </summary>
        Task<InstallDetails> GetInstallDetailsAsync();

        /// <summary>
        /// Gets a case by its id, or null when there is none.
        /// </summary>
        Task<CaseDetails> GetCaseDetailsByCaseIdAsync(string caseId);

        /// <summary>
        /// Gets all alerts.
        /// </summary>
        Task<IEnumerable<AlertDetails>> GetAlertDetailsAsync();
    }
}
