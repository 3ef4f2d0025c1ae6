using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Torritix.SupportAssist.Client.AgentContracts;
using Torritix.SupportAssist.Client.DomainModel;

namespace AgentHost
{
    /// <summary>
    /// Stands for the central data store plug-in: serves what the data file holds.
    /// </summary>
    public class CentralDataStore : ICentralDataStore
    {
        /// <summary>Gets or sets the device's details.</summary>
        public DeviceDetails DeviceDetails { get; set; }

        /// <summary>Gets or sets the registration response.</summary>
        public RegisterResponse RegistrationDetails { get; set; }

        /// <summary>Gets or sets the registration error.</summary>
        public RegistrationError RegistrationError { get; set; }

        /// <summary>Gets or sets the application settings.</summary>
        public Dictionary<EAppSetting, string> AppSettings { get; set; } = new();

        /// <summary>Gets or sets the warranty.</summary>
        public WarrantyDetails Warranty { get; set; }

        /// <summary>Gets or sets the installation's details.</summary>
        public InstallDetails InstallDetails { get; set; }

        /// <summary>Gets or sets the cases.</summary>
        public List<CaseDetails> Cases { get; set; } = new();

        /// <summary>Gets or sets the alerts.</summary>
        public List<AlertDetails> Alerts { get; set; } = new();

        /// <inheritdoc />
        public Task<DeviceDetails> GetDeviceDetailsAsync() => Task.FromResult(DeviceDetails);

        /// <inheritdoc />
        public Task<RegisterResponse> GetRegistrationDetailsAsync() => Task.FromResult(RegistrationDetails);

        /// <inheritdoc />
        public Task<RegistrationError> GetRegistrationErrorAsync() => Task.FromResult(RegistrationError);

        /// <inheritdoc />
        public Task<string> GetAppSettingsValueAsync(EAppSetting setting) => Task.FromResult(AppSettings.GetValueOrDefault(setting));

        /// <inheritdoc />
        public Task<WarrantyDetails> GetWarrantyAsync() => Task.FromResult(Warranty);

        /// <inheritdoc />
        public Task<InstallDetails> GetInstallDetailsAsync() => Task.FromResult(InstallDetails);

        /// <inheritdoc />
        public Task<CaseDetails> GetCaseDetailsByCaseIdAsync(string caseId) => Task.FromResult(Cases.FirstOrDefault(x => x.CaseId == caseId));

        /// <inheritdoc />
        public Task<IEnumerable<AlertDetails>> GetAlertDetailsAsync() => Task.FromResult<IEnumerable<AlertDetails>>(Alerts);
    }
}
