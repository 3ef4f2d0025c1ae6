/*
 * Plugin that lets the agent write system, registration, case and alert data into WMI classes.
 * OnStartPlugin must run before any other member, because it fills the WMI service and plugin
 * resolver from the shared container and the other methods use them. If the policy plugin reports
 * the WMI feature enabled for the system tray context, startup installs the MOF classes and
 * subscribes handlers to central data store events. The public async methods repeat that feature
 * check before calling the service. OnStopPlugin removes the registration-status subscription and
 * clears the shared provider, so the next start builds new services.
 */
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Interfaces;
using Torritix.SupportAssist.Client.AgentContracts;
using Torritix.SupportAssist.Client.DomainModel;
using Torritix.SupportAssist.Client.DomainModel.Registration.Args;
using Torritix.SupportAssist.Client.Logger;
using Torritix.SupportAssist.Client.ServiceRegistry;
using Microsoft.Extensions.DependencyInjection;
using System.Runtime.Versioning;
using Torritix.SupportAssist.Client.Utilities;

namespace Torritix.SupportAssist.Client.Plugin.Wmi
{
    /// <summary>
    /// These attributes give the plugin's identity, publisher and the three plugins it requires,
    /// each at the same version constant. IWmiManager is the interface it publishes.
    /// </summary>
    [Plugin(PluginId, PluginName, Version = PluginVersion)]
    [Descriptor(Description = PluginDesc)]
    [Publisher(Name = PublisherCompany, Website = PublisherWebsite, Support = PublisherSupport)]
    [PluginRequires(Id = "{7c9e6679-7425-40de-944b-e07fc1f90ae7}", Version = PluginVersion)]
    [PluginRequires(Id = "{90fc112c-d4d6-48f7-8388-17bd13e16a38}", Version = PluginVersion)]
    [PluginRequires(Id = "{fbe3f4b8-4ca0-45ee-bfc4-042defafa9cc}", Version = PluginVersion)]
    [PublishedInterface(typeof(IWmiManager))]
    [SupportedOSPlatform("windows")]
    public class WmiManager : IWmiManager
    {
        #region Constants

        private const string PluginName = "WMI Plugin";
        private const string PluginVersion = "1.0";
        private const string PluginId = "{5bfbe09c-ee22-4775-99bd-784a5cacb868}";
        private const string PluginDesc = "Windows Management Instrumentation Plugin for SupportAssist";
        private const string PublisherCompany = "Torritix Inc.";
        private const string PublisherWebsite = "https://torritix.example";
        private const string PublisherSupport = "SupportAssist Client";
        /// <summary>
        /// CompileMof is given this file to create the classes and the uninstall file below to
        /// remove them.
        /// </summary>
        private const string InstallMofClassFileName = "SupportAssist.mof";
        private const string UninstallMofClassFileName = "DeRegisterSupportAssist.mof";
        #endregion

        #region Private Members
        private readonly IAgent _agent;
        /// <summary>
        /// Null until OnStartPlugin assigns it from the shared container.
        /// </summary>
        private IWmiService _wmiService;
        private readonly ILogger _logger = LogManager.GetLogger(typeof(WmiManager));
        /// <summary>
        /// Null until OnStartPlugin. The PolicyManager property depends on it, so the feature
        /// checks cannot run before startup.
        /// </summary>
        private IPluginResolver _pluginResolver;
        #endregion

        /// <summary>
        /// Gets the policy core plugin object.
        /// </summary>
        private IPolicyManager PolicyManager => _pluginResolver.GetInternalPlugin(_agent, typeof(IPolicyManager)) as IPolicyManager;

        /// <summary>
        /// Plugin constructor
        /// </summary>
        /// <param name="agent"></param>
        public WmiManager(IAgent agent)
        {
            _agent = agent;
        }

        /// <summary>
        /// Gets the plugin info such as plugin ID, name and description.
        /// </summary>
        /// <returns>Plugin info.</returns>
        public AgentPluginInfo GetAgentPluginInfo()
        {
            // PluginApiVersion reuses the plugin version constant. PluginGuid is parsed from the
            // braced PluginId string, a format the Guid constructor accepts.
            return new AgentPluginInfo
            {
                PluginName = PluginName,
                PluginGuid = new Guid(PluginId),
                PluginVersion = PluginVersion,
                PluginDescription = PluginDesc,
                PluginApiVersion = PluginVersion,
                PluginEnabled = true,
            };
        }

        /// <summary>
        /// Called when plugin needs to be loaded.
        /// </summary>
        public void OnStartPlugin()
        {
            // Both fields must be assigned before the feature check below, because PolicyManager
            // goes through _pluginResolver.
            var provider = WmiDependencyResolver.Instance.Register(_agent);
            _wmiService = provider.GetService<IWmiService>();
            _pluginResolver = provider.GetService<IPluginResolver>();
            #region Check if Feature is enabled.
            // GetAsyncResult blocks until the feature state is known. When the feature is
            // disabled, nothing is installed or subscribed, so none of the event handlers below
            // ever run.
            if (!PolicyManager.GetFeatureStateAsync(EFeatureName.WindowsManagementInstrumentation, ELaunchContext.SystemTray).GetAsyncResult())
            {
                _logger.Debug("Feature WMI is not enabled.");
                return;
            }
            #endregion

            LoadWmiPlugin();
        }

        /// <summary>
        /// Called when plugin needs to be closed.
        /// </summary>
        public void OnStopPlugin()
        {
            // Removes the subscription made in LoadWmiPlugin, then clears the shared provider so a
            // later OnStartPlugin creates a new container.
            _agent.UnregisterForEvent(ECentralDataStoreEvents.OnRegistrationStatusChange.ToString(), LogErrorsToWmi);
            WmiDependencyResolver.Instance.ServiceProvider = null;
        }

        /// <summary>
        /// Gets the device SKU.
        /// </summary>
        /// <returns>Device SKU.</returns>
        public Task<string> GetDeviceSkuAsync() => Task.FromResult(_wmiService.GetDeviceSku());

        /// <summary>
        /// Save System Information into WMI.
        /// </summary>
        public async Task SaveSystemInformationAsync()
        {
            _logger.Info("Saving System Information.");
            #region Check if Feature is enabled.
            if (!PolicyManager.GetFeatureStateAsync(EFeatureName.WindowsManagementInstrumentation, ELaunchContext.SystemTray).GetAsyncResult())
            {
                _logger.Debug("Feature WMI is not enabled.");
                return;
            }
            #endregion
            // The service call runs on a thread-pool thread, so the caller is not blocked while
            // system information is written.
            await Task.Run(() =>
            {
                _wmiService.LogSystemInformation();
            });
        }

        /// <summary>
        /// Uninstall the WMI classes.
        /// </summary>
        /// <returns>True if uninstall is success</returns>
        public async Task<bool> UninstallWmiClassesAsync()
        {
            _logger.Info("Attempting to uninstall WMI Classes.");

            #region Check if Feature is enabled.
            // A disabled feature returns false, the same value as a failed uninstall.
            if (!PolicyManager.GetFeatureStateAsync(EFeatureName.WindowsManagementInstrumentation, ELaunchContext.SystemTray).GetAsyncResult())
            {
                _logger.Debug("Feature WMI is not enabled.");
                return false;
            }
            #endregion

            // If there are no classes to remove, the call counts as success.
            if (!_wmiService.IsWmiInstalled())
            {
                _logger.Info("WMI classes are not present for uninstallation.");
                return true;
            }
            // If compiling the uninstall MOF fails, the method returns false at once without
            // querying the classes again.
            if (!_wmiService.CompileMof(UninstallMofClassFileName))
            {
                _logger.Error("Failed to uninstall WMI classes.");
                return false;
            }

            // Success means the classes are gone after compiling. For example, if CompileMof
            // returns true but IsWmiInstalled still returns true, isSuccess is false.
            var isSuccess = !_wmiService.IsWmiInstalled();
            _logger.Info($"Is Uninstall Success : {isSuccess}");
            return isSuccess;
        }

        /// <summary>
        /// Clear all the logs.
        /// </summary>
        /// <returns>Task</returns>
        public async Task ClearAllLogsAsync()
        {
            _logger.Info("Clearing all logs.");
            #region Check if Feature is enabled.
            if (!PolicyManager.GetFeatureStateAsync(EFeatureName.WindowsManagementInstrumentation, ELaunchContext.SystemTray).GetAsyncResult())
            {
                _logger.Debug("Feature WMI is not enabled.");
                return;
            }
            #endregion
            _logger.Info("Clearing System Information.");
            // Each clear step runs on the thread pool and is awaited before the next starts, so
            // the five steps run in this order. An exception from one step propagates and the
            // remaining steps do not run.
            await Task.Run(() =>
            {
                _wmiService.ClearSystemInformation();
            });
            _logger.Info("Clear Registration Logs.");
            await Task.Run(() =>
            {
                _wmiService.ClearRegistrationLogs();
            });
            _logger.Info("Clear Alert Information.");
            await Task.Run(() =>
            {
                _wmiService.ClearAlertInformation();
            });
            _logger.Info("Clear Case Information.");
            await Task.Run(() =>
            {
                _wmiService.ClearCaseInformation();
            });
            _logger.Info("Clear Installer Information.");
            await Task.Run(() =>
            {
                _wmiService.ClearInstallerInformation();
            });
        }

        private void LoadWmiPlugin()
        {
            // A failed install is only logged, so the subscriptions below are made either way.
            // OnSupportAssistEnabled and OnAlertsUpdated share one handler.
            InstallWmiClasses();
            _agent.RegisterForEvent(ECentralDataStoreEvents.OnRegistrationStatusChange.ToString(), LogErrorsToWmi);
            _agent.RegisterForEvent(ECentralDataStoreEvents.OnAddedCaseInformation.ToString(), LogCaseDetails);
            _agent.RegisterForEvent(ECentralDataStoreEvents.OnAlertsUpdated.ToString(), LogAlertDetails);
            _agent.RegisterForEvent(ECentralDataStoreEvents.OnSupportAssistEnabled.ToString(), LogAlertDetails);
        }

        private void LogCaseDetails(object sender, EventManagerArgs e)
        {
            _logger.Info($"Event Triggered : {ECentralDataStoreEvents.OnAddedCaseInformation}");
            // Tag must be a sequence of case strings. Any other type becomes null and is handled
            // like an empty list.
            var caseInfo = e.Tag as IEnumerable<string>;
            if (caseInfo == null || !caseInfo.Any())
            {
                _logger.Info("Case List is empty.");
                return;
            }
            // Each string is logged separately and in order. For example, a Tag of ["A","B"] gives
            // two LogCaseInformation calls, first "A" and then "B".
            for (int i = 0; i < caseInfo.Count(); i++)
            {
                _wmiService.LogCaseInformation(caseInfo.ElementAt(i));
            }
        }

        private void LogAlertDetails(object sender, EventManagerArgs e)
        {
            // The log text names OnAlertsUpdated even when OnSupportAssistEnabled raised the
            // event. The event arguments are not used.
            _logger.Info($"Event Triggered : {ECentralDataStoreEvents.OnAlertsUpdated}");
            _wmiService.LogAlertInformation();
        }

        private void InstallWmiClasses()
        {
            _logger.Info("Attempting to install WMI Classes.");

            #region Check if WMI classes are installed.
            // The early return means restarting the plugin does not compile the MOF again once the
            // classes exist.
            if (_wmiService.IsWmiInstalled())
            {
                _logger.Info("WMI classes are already installed.");
                return;
            }
            #endregion

            if (!_wmiService.CompileMof(InstallMofClassFileName))
            {
                _logger.Error("Failed to install WMI classes.");
                return;
            }
            // Installation is confirmed by querying the classes again. The result is only logged,
            // as TRUE or FALSE, and is not returned.
            var isSuccess = _wmiService.IsWmiInstalled();
            _logger.Info($"WMI Installation Success : {isSuccess.ToString().ToUpper()}");
        }

        private void LogErrorsToWmi(object sender, EventManagerArgs e)
        {
            _logger.Info($"Event Triggered : {ECentralDataStoreEvents.OnRegistrationStatusChange}");
            // System information is written on every registration status change, before the
            // argument check and whatever its result.
            _wmiService.LogSystemInformation();
            var info = e.Tag as RegistrationStatusChangeInfoEventArgs;
            if (info == null)
            {
                _logger.Info($"LogErrorsToWmi : incompatible arguments.");
                return;
            }
            // Registration details are written only for a successful registration. A failed status
            // change writes only the system information above.
            if (info.IsSuccess)
            {
                _logger.Debug("Registration Success : true");
                _wmiService.LogRegistrationDetails(true);
            }
        }
    }
}
