/*
 * Copies the agent's device, registration, case and alert data into WMI classes under the
 * root\SupportAssist namespace, and removes that data again. Each Log method reads current values
 * from the central data store plugin and selects every instance of its class with a plain WQL
 * query. It then either updates the instance tied to this device's name or creates a new one, and
 * commits it with Put. The Clear methods delete either this device's instance or every instance of
 * a class. LogAlertInformation rebuilds all alert instances and then calls LogCaseInformation once
 * for each distinct case those alerts reference. The Log, Clear, SKU and namespace-check methods
 * catch and log their own exceptions instead of throwing.
 */
using Torritix.Client.Framework.Interfaces;
using Torritix.SupportAssist.Client.AgentContracts;
using Torritix.SupportAssist.Client.DomainModel;
using Torritix.SupportAssist.Client.Logger;
using Torritix.SupportAssist.Client.ServiceRegistry;
using Torritix.SupportAssist.Client.Utilities;
using Torritix.SupportAssist.Client.Utilities.Contracts;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Management;
using System.Reflection;
using System.Runtime.Versioning;

namespace Torritix.SupportAssist.Client.Plugin.Wmi
{
    /// <inheritdoc />
    [ExcludeFromCodeCoverage(Justification = "WMI code requiring a physical device to test.")]
    [SupportedOSPlatform("windows")]
    public class WmiService : IWmiService
    {
        /// <summary>
        /// Namespace path given to every searcher and ManagementClass here; IsWmiInstalled looks
        /// for its last segment, supportassist, under root.
        /// </summary>
        private const string Scope = @"root\SupportAssist";

        /// <summary>
        /// WMI class names, one per kind of record; each is passed to QueryWQLQuery to select all
        /// of its instances, and all but the installer class are also passed to ManagementClass to
        /// create new ones.
        /// </summary>
        private const string RegistrationWmiClassName = "DSA_RegistrationInformation";
        private const string SystemInformationWmiClassName = "DSA_SystemInformation";
        private const string CaseInformationWmiClassName = "DSA_CaseInformation";
        private const string AlertInfoWmiClassName = "DSA_AlertInformation";
        private const string InstallerWmiClassName = "DSA_InstallerInformation";
        /// <summary>
        /// Relative path, joined to the system directory in CompileMof.
        /// </summary>
        private const string MofCompilerFileName = @"wbem\mofcomp.exe";

        /// <summary>
        /// Passed with the plugin type to the resolver each time a plugin property is read.
        /// </summary>
        private readonly IAgent _agent;
        private readonly IServiceWindowLauncher _serviceWindowLauncher;
        private readonly IPluginResolver _pluginResolver;
        /// <summary>
        /// Static so that the static helpers UpdateRegistrationStatus and GetDmtfDate(string) can
        /// log as well.
        /// </summary>
        private static readonly ILogger logger = LogManager.GetLogger(typeof(WmiService), null);

        /// <summary>
        /// Gets a reference to the <see cref="ICentralDataStore"/> plugin
        /// </summary>
        public ICentralDataStore CentralDataStore
        {
            // Resolved afresh on every access rather than cached. The as-cast yields null when the
            // resolver returns nothing of this type, so a method that then dereferences it ends up
            // in its own catch block.
            get { return _pluginResolver.GetInternalPlugin(_agent, typeof(ICentralDataStore)) as ICentralDataStore; }
        }

        /// <summary>
        /// Gets a reference to the <see cref="IWarranty"/> plugin
        /// </summary>
        public IWarranty Warranty
        {
            // Resolved through the same resolver call as CentralDataStore, with a null result when
            // the returned object is not an IWarranty.
            get { return _pluginResolver.GetInternalPlugin(_agent, typeof(IWarranty)) as IWarranty; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WmiService"/> class.
        /// </summary>
        /// <param name="agent">WMI Plugin Service</param>
        /// <param name="pluginResolver">Plugin resolver contract.</param>
        /// <param name="serviceWindowLauncher"></param>
        public WmiService(IAgent agent, IPluginResolver pluginResolver, IServiceWindowLauncher serviceWindowLauncher)
        {
            // Only references are stored; no plugin is resolved until a property is read.
            _agent = agent;
            _pluginResolver = pluginResolver;
            _serviceWindowLauncher = serviceWindowLauncher;
        }

        /// <summary>
        /// Checks whether the local system has the right modules of the SupportAssist namespace installed.
        /// </summary>
        /// <returns></returns>
        public bool IsWmiInstalled()
        {
            try
            {
                // Compared case-insensitively against each child namespace's Name, so
                // SupportAssist and supportassist both match.
                string saNamespace = "supportassist";
                // Instances of the system class __NAMESPACE under \\.\root are the direct child
                // namespaces of root on the local machine; namespaces nested deeper are not
                // listed.
                IEnumerable<ManagementObject> namespaces = new ManagementClass(new ManagementScope(@"\\.\root"), new ManagementPath("__NAMESPACE"), null).GetInstances().OfType<ManagementObject>();
                bool isWmiInstalled = namespaces.Any(ns => ns["Name"].ToString().Equals(saNamespace, StringComparison.OrdinalIgnoreCase));
                logger.Debug($"Is SA WMI Installed : {isWmiInstalled}.");
                return isWmiInstalled;
            }
            catch
            {
                // Any failure to connect, enumerate or read a namespace name is reported as not
                // installed rather than thrown.
                logger.Info($"Is WMI Installed : false");
                return false;
            }
        }

        /// <summary>
        /// Gets the device SKU
        /// </summary>
        /// <returns></returns>
        public string GetDeviceSku()
        {
            // Stays empty when the query returns no rows or throws, so callers get an empty string
            // and never null; Convert.ToString also turns a null SystemSKUNumber into an empty
            // string.
            string output = string.Empty;
            try
            {
                // Not limited to Scope: Win32_ComputerSystem is queried in the searcher's default
                // namespace, and only the first returned row is read.
                using (ManagementObjectCollection outputCollection = new ManagementObjectSearcher("SELECT SystemSKUNumber FROM Win32_ComputerSystem").Get())
                {
                    if(outputCollection.Count>0)
                        output = Convert.ToString(outputCollection.Cast<ManagementBaseObject>().First()["SystemSKUNumber"]);
                }
            }
            catch (Exception ex)
            {
                // Only the message is logged; the empty default is returned.
                logger.Error($"Exception occurred while getting DeviceSKU : " + ex.Message);
            }

            return output;
        }

        /// <summary>
        /// Compile a MOF file
        /// </summary>
        /// <param name="mofFileName"></param>
        /// <returns></returns>
        public bool CompileMof(string mofFileName)
        {
            logger.Debug($"Compiling MOF file : {mofFileName}");
            // For example, a system directory of C:\Windows\System32 gives
            // C:\Windows\System32\wbem\mofcomp.exe.
            string toolPath = Path.Combine(Environment.SystemDirectory, MofCompilerFileName);
            // The folder holding this plugin's assembly is given as the working directory, so a
            // relative mofFileName is looked up from there by the launched process.
            string workingDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            // The boolean and null arguments go to the launcher unchanged; its return value is
            // treated as the process exit code.
            var exitCode = _serviceWindowLauncher.StartProcess(toolPath, mofFileName, true, null, workingDirectory);
            logger.Debug($"Exit Code : {exitCode}");
            // Only exit code 0 counts as a successful compile; any other value, e.g. 1, returns
            // false.
            return exitCode == 0;
        }

        /// <summary>
        /// Updates the registration details.
        /// </summary>
        public void LogRegistrationDetails(bool logErrorCode)
        {
            try
            {
                logger.Info("Logging Registration details to WMI.");

                // The device name is the key: registration instances are matched and created by an
                // InstanceID equal to it.
                DeviceDetails deviceDetails = CentralDataStore.GetDeviceDetailsAsync().GetAsyncResult();
                string instanceValue = deviceDetails.DeviceName;

                // An empty or null RegistrationId means registration is not done; response itself
                // is dereferenced, so a null response ends in the catch block with nothing
                // written.
                RegisterResponse response = CentralDataStore.GetRegistrationDetailsAsync().GetAsyncResult();
                string registrationId = response.RegistrationId;

                RegistrationError registrationError = CentralDataStore.GetRegistrationErrorAsync().GetAsyncResult();
                // Builds "code : message". For example, ErrorCode E1 with message Timeout gives
                // "E1 : Timeout", logErrorCode false gives " : Timeout", and a null
                // registrationError gives " : ", since concatenating a null string adds nothing.
                string errorCode = (logErrorCode ? registrationError?.ErrorCode : string.Empty) + " : " + (registrationError?.ErrorMessage ?? string.Empty);

                bool isRegistrationDone = !string.IsNullOrEmpty(registrationId);

                QueryWQLQuery query = new QueryWQLQuery(RegistrationWmiClassName);
                using (ManagementObjectCollection moc = new ManagementObjectSearcher(Scope, query.QueryString).Get())
                {
                    // If any registration instance exists, only the one for this device is
                    // updated. An instance for another name is left alone, and no new instance is
                    // created for this device in that case.
                    if (moc?.Count > 0)
                    {
                        logger.Info("Existing registration entry found.");
                        // InstanceID is matched ignoring case; FirstOrDefault means only the first
                        // match is updated if several exist.
                        ManagementObject mo = moc.Cast<ManagementObject>().FirstOrDefault(x => String.Equals(Convert.ToString(x["InstanceID"]), instanceValue, StringComparison.OrdinalIgnoreCase));
                        if (mo != null)
                        {
                            UpdateRegistrationStatus(isRegistrationDone, response.ModifiedDate, errorCode, mo);
                        }
                        else
                        {
                            logger.Warning($"Entry not found for device in WMI.");
                        }
                    }
                    else
                    {
                        logger.Info("Existing registration entry not found.");
                        ManagementClass managementClass = new ManagementClass(Scope, RegistrationWmiClassName, null);
                        // The new instance is not stored until UpdateRegistrationStatus calls Put,
                        // after the key is set here.
                        ManagementObject mo = managementClass.CreateInstance();
                        if(mo != null)
                        {
                            mo["InstanceID"] = instanceValue;
                            UpdateRegistrationStatus(isRegistrationDone, response.ModifiedDate, errorCode, mo);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a null plugin or store result, is logged and swallowed.
                logger.Error("An Error occurred during Updating Registration Information to WMI : " + ex.Message);
            }
        }

        /// <summary>
        /// Logs the system info.
        /// </summary>
        public void LogSystemInformation()
        {
            try
            {
                logger.Info("Logging System Information.");

                // Configuration counts as set only when the COMPANY_ADDRESS app setting is
                // non-empty; no other setting is checked.
                bool isConfigured = !string.IsNullOrEmpty(CentralDataStore.GetAppSettingsValueAsync(EAppSetting.COMPANY_ADDRESS).GetAsyncResult());
                logger.Debug($"Is Configured : {isConfigured}");

                logger.Debug($"Fetching Device Warranty details.");
                // Status and ExpiryDate are read directly, so a null warranty result ends in the
                // catch block before anything is written.
                var deviceWarrantyDetails = CentralDataStore.GetWarrantyAsync().GetAsyncResult();
                int entitlement = deviceWarrantyDetails.Status;
                DateTime expiryDate = deviceWarrantyDetails.ExpiryDate;
                // An unset expiry (DateTime.MinValue) is written as the current time, not left
                // empty; see GetDmtfDate.
                string entitlementExpiryDate = GetDmtfDate(expiryDate);

                DeviceDetails deviceDetails = CentralDataStore.GetDeviceDetailsAsync().GetAsyncResult();
                string instanceValue = deviceDetails.DeviceName;

                InstallDetails installDetails = CentralDataStore.GetInstallDetailsAsync().GetAsyncResult();

                QueryWQLQuery query = new QueryWQLQuery(SystemInformationWmiClassName);
                using (ManagementObjectCollection moc = new ManagementObjectSearcher(Scope, query.QueryString).Get())
                {
                    // Same rule as registration, but matched on Name instead of InstanceID: with
                    // any instance present, only this device's instance is updated; otherwise one
                    // is created.
                    if (moc?.Count > 0)
                    {
                        logger.Info("Updating existing System Information.");
                        ManagementObject mo = moc.Cast<ManagementObject>().FirstOrDefault(x => Convert.ToString(x["Name"]).EqualsIgnoreCase(instanceValue));
                        if (mo != null)
                        {
                            mo["IsConfigurationSet"] = isConfigured;
                            mo["Entitlement"] = entitlement;
                            mo["EntitlementExpiryDate"] = entitlementExpiryDate;
                            mo["Version"] = installDetails.Version;
                            // Put commits the assigned properties to WMI; without it the changes
                            // stay on the local object only.
                            mo.Put();
                        }
                        else
                        {
                            logger.Warning($"Entry not found for device in WMI.");
                        }
                    }
                    else
                    {
                        logger.Info("Saving new System Information.");
                        ManagementClass managementClass = new ManagementClass(Scope, SystemInformationWmiClassName, null);
                        ManagementObject mo = managementClass.CreateInstance();
                        if (mo != null)
                        {
                            // Name is what later updates and ClearSystemInformation match on.
                            mo["Name"] = instanceValue;
                            mo["IsConfigurationSet"] = isConfigured;
                            mo["Entitlement"] = entitlement;
                            mo["EntitlementExpiryDate"] = entitlementExpiryDate;
                            mo["Version"] = installDetails.Version;
                            mo.Put();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error($"Failed to update system information. Error : {ex.Message}");
            }
        }

        /// <summary>
        /// Logs the case info.
        /// </summary>
        public void LogCaseInformation(string caseId)
        {
            try
            {
                logger.Info($"Logging Case Information. Case ID : {caseId}");

                CaseDetails caseDetails = CentralDataStore.GetCaseDetailsByCaseIdAsync(caseId).GetAsyncResult();
                // Alert case IDs are compared with case-sensitive equality here, unlike the
                // case-insensitive CaseID match in WMI below. Where is deferred, so the filter
                // runs again on each Any and inside GetAlertDetails.
                IEnumerable<AlertDetails> caseAlerts = CentralDataStore.GetAlertDetailsAsync().GetAsyncResult().Where(x => x.CaseId == caseId);

                DeviceDetails deviceDetails = CentralDataStore.GetDeviceDetailsAsync().GetAsyncResult();
                string instanceValue = deviceDetails.DeviceName;

                QueryWQLQuery query = new QueryWQLQuery(CaseInformationWmiClassName);
                using (ManagementObjectCollection moc = new ManagementObjectSearcher(Scope, query.QueryString).Get())
                {
                    // The branch depends on whether any instance, for any device, already has this
                    // CaseID. If one does but it carries a different InstanceID, the lookup below
                    // finds nothing, only a warning is logged and no instance is created.
                    if (moc.Cast<ManagementObject>().Any(x => Convert.ToString(x["CaseID"]).EqualsIgnoreCase(caseId)))
                    {
                        logger.Info("Updating existing Case Information.");
                        ManagementObject mo = moc.Cast<ManagementObject>().FirstOrDefault(x => Convert.ToString(x["InstanceID"]).EqualsIgnoreCase(instanceValue) && Convert.ToString(x["CaseID"]).EqualsIgnoreCase(caseId));
                        if (mo != null)
                        {
                            // InstanceID and CaseID are rewritten with the values just matched;
                            // CaseID takes the store's casing.
                            mo["InstanceID"] = instanceValue;
                            mo["CaseID"] = caseDetails.CaseId;
                            mo["Description"] = caseDetails.Title;
                            // Type and Status are stored as small integer codes from the helpers
                            // below, not as text.
                            mo["Type"] = GetCaseServiceRequestType(caseDetails.ServiceRequestType);
                            mo["Status"] = GetCaseStatus(caseDetails.Status);
                            // CreatedOn is a string parsed as a number; an unparsable value is
                            // stored as an empty string rather than failing the update.
                            mo["CaseCreationTime"] = GetDmtfDate(caseDetails.CreatedOn);

                            // AlertDetails is assigned only when the case has alerts, so an
                            // existing instance keeps its earlier value when none remain.
                            if (caseAlerts.Any())
                            {
                                mo["AlertDetails"] = GetAlertDetails(caseId, caseAlerts);
                            }

                            mo.Put();
                        }
                        else
                        {
                            logger.Warning($"Case Information not found in device.");
                        }
                    }
                    else
                    {
                        logger.Info($"Creating new Case Details. Case Id :{caseId}");
                        ManagementClass managementClass = new ManagementClass(Scope, CaseInformationWmiClassName, null);
                        ManagementObject mo = managementClass.CreateInstance();
                        mo["InstanceID"] = instanceValue;
                        mo["CaseID"] = caseDetails.CaseId;
                        mo["Description"] = caseDetails.Title;
                        mo["Type"] = GetCaseServiceRequestType(caseDetails.ServiceRequestType);
                        mo["Status"] = GetCaseStatus(caseDetails.Status);
                        mo["CaseCreationTime"] = GetDmtfDate(caseDetails.CreatedOn);

                        if (caseAlerts.Any())
                        {
                            mo["AlertDetails"] = GetAlertDetails(caseId, caseAlerts);
                        }

                        mo.Put();
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error($"Failed to save case details. Error : {ex.Message}");
            }
        }

        /// <summary>
        /// Logs the alert info.
        /// </summary>
        public void LogAlertInformation()
        {
            try
            {
                logger.Info("Logging Alert Information.");

                // Read before ClearAlertInformation runs, so the full list from the store is
                // written back after the clear.
                IEnumerable<AlertDetails> alerts = CentralDataStore.GetAlertDetailsAsync().GetAsyncResult();

                DeviceDetails deviceDetails = CentralDataStore.GetDeviceDetailsAsync().GetAsyncResult();
                string instanceValue = deviceDetails.DeviceName;
                // Deletes every alert instance in the class, whatever its InstanceID.
                // ClearAlertInformation logs its own failures, so a failed delete does not stop
                // the writes below.
                ClearAlertInformation();

                foreach (var item in alerts)
                {
                    logger.Debug($"Alert Trap Id : {item.Id} | Trap ID : {item.TrapId}");

                    // A fresh instance per alert; each Put writes a separate instance tagged with
                    // this device's name.
                    ManagementClass managementClass = new ManagementClass(Scope, AlertInfoWmiClassName, null);
                    ManagementObject mo = managementClass.CreateInstance();
                    mo["InstanceID"] = instanceValue;
                    mo["TrapID"] = item.TrapId;
                    mo["EventID"] = item.EventId;
                    mo["AlertDescription"] = item.AlertMessage;
                    // The timestamp is turned into a string so the string overload can parse it as
                    // a long and pass it to ConvertToSystemDateTimeFromUnixTimeStamp; a failure
                    // there stores an empty string.
                    mo["AlertTime"] = GetDmtfDate(item.AlertTimeStamp.ToString());
                    mo.Put();
                }

                logger.Debug("Attempting to update existing cases if any.");

                //Distinguishing the relevant WMI cases to update
                HashSet<string> caseIds = alerts.Select(x => x.CaseId).Where(x => !string.IsNullOrEmpty(x)).ToHashSet();

                foreach (var caseId in caseIds)
                {
                    // LogCaseInformation catches its own errors, so one failing case does not stop
                    // the rest.
                    LogCaseInformation(caseId);
                }
            }
            catch (Exception ex)
            {
                logger.Error($"Failed to save case details. Error : {ex.Message}");
            }
        }

        /// <summary>
        /// Clears the registration log
        /// </summary>
        public void ClearRegistrationLogs()
        {
            try
            {
                logger.Info("Attempting to clear registration logs.");

                QueryWQLQuery query = new QueryWQLQuery(RegistrationWmiClassName);
                using (ManagementObjectCollection moc = new ManagementObjectSearcher(Scope, query.QueryString).Get())
                {
                    // Device details are fetched only when the class has instances; with none, the
                    // method ends without logging a result.
                    if (moc?.Count > 0)
                    {
                        DeviceDetails deviceDetails = CentralDataStore.GetDeviceDetailsAsync().GetAsyncResult();
                        string instanceValue = deviceDetails.DeviceName;

                        // Only the first instance whose InstanceID matches the device name,
                        // ignoring case, is deleted.
                        ManagementObject mo = moc.Cast<ManagementObject>().FirstOrDefault(x => Convert.ToString(x["InstanceID"]).EqualsIgnoreCase(instanceValue));

                        if (mo == null)
                        {
                            logger.Info("No Registration logs found.");
                            return;
                        }

                        // Delete removes the instance from WMI directly; no Put is needed.
                        mo.Delete();
                        logger.Info("Registration logs cleared successfully.");
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error($"An error occurred while clearing registration logs. Error : {ex.Message}");
            }
        }

        /// <summary>
        /// Clears the system info log
        /// </summary>
        public void ClearSystemInformation()
        {
            try
            {
                logger.Info("Attempting to clear system information.");

                QueryWQLQuery query = new QueryWQLQuery(SystemInformationWmiClassName);
                using (ManagementObjectCollection moc = new ManagementObjectSearcher(Scope, query.QueryString).Get())
                {
                    if (moc?.Count > 0)
                    {
                        DeviceDetails deviceDetails = CentralDataStore.GetDeviceDetailsAsync().GetAsyncResult();
                        string instanceValue = deviceDetails.DeviceName;

                        // Matches on Name, the property LogSystemInformation writes, not
                        // InstanceID.
                        ManagementObject mo = moc.Cast<ManagementObject>().FirstOrDefault(x => Convert.ToString(x["Name"]).EqualsIgnoreCase(instanceValue));

                        if (mo == null)
                        {
                            logger.Info("No System Information logs found.");
                            return;
                        }

                        mo.Delete();
                        logger.Info("System Information logs cleared successfully.");
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error($"An error occurred while clearing system information. Error : {ex.Message}");
            }
        }

        /// <summary>
        /// Clears the alert info log
        /// </summary>
        public void ClearAlertInformation()
        {
            logger.Info("Attempting to clear all alert information.");
            try
            {
                QueryWQLQuery query = new QueryWQLQuery(AlertInfoWmiClassName);
                using (ManagementObjectCollection moc = new ManagementObjectSearcher(Scope, query.QueryString).Get())
                {
                    logger.Debug("Clearing all alert information from WMI.");
                    // Deletes every instance of the class regardless of device; an exception from
                    // one Delete ends the loop and leaves the remaining instances in place.
                    foreach (ManagementObject managementObject in moc)
                    {
                        managementObject.Delete();
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error($"Failed to clear alert information. | Error :" + ex.Message);
            }
        }

        /// <summary>
        /// Clears the Case info log
        /// </summary>
        public void ClearCaseInformation()
        {
            logger.Info("Attempting to clear all case information.");
            try
            {
                QueryWQLQuery query = new QueryWQLQuery(CaseInformationWmiClassName);
                using (ManagementObjectCollection moc = new ManagementObjectSearcher(Scope, query.QueryString).Get())
                {
                    logger.Debug("Attempting to clear all case information from WMI.");
                    // Same pattern as the alert clear: all instances for all devices, stopping at
                    // the first failed Delete.
                    foreach (ManagementObject managementObject in moc)
                    {
                        managementObject.Delete();
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error($"Failed to clear case information. | Error :" + ex.Message);
            }
        }

        /// <summary>
        /// Clears the installer info log
        /// </summary>
        public void ClearInstallerInformation()
        {
            logger.Info("Attempting to clear all installer information.");
            try
            {
                QueryWQLQuery query = new QueryWQLQuery(InstallerWmiClassName);
                using (ManagementObjectCollection moc = new ManagementObjectSearcher(Scope, query.QueryString).Get())
                {
                    logger.Debug("Attempting to clear all installer information from WMI.");
                    // Same pattern again; nothing in this class writes installer instances, it
                    // only removes them.
                    foreach (ManagementObject managementObject in moc)
                    {
                        managementObject.Delete();
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error($"Failed to clear installer information. | Error :" + ex.Message);
            }
        }

        private static int GetCaseStatus(string status)
        {
            // Parsing ignores case, so "working" maps to 2, while unparsable text such as "foo",
            // or null, gives 6. Enum.TryParse also accepts numeric strings, which are then matched
            // against the enum's values.
            if (!Enum.TryParse(status, true, out ECaseStatus caseStatus)) return 6; //Unknown
            // Codes 0 to 5 follow the order New, Open, Working, Pending, Resolved, Closed; any
            // other parsed value falls through to 6.
            switch (caseStatus)
            {
                case ECaseStatus.New:
                    return 0;
                case ECaseStatus.Open:
                    return 1;
                case ECaseStatus.Working:
                    return 2;
                case ECaseStatus.Pending:
                    return 3;
                case ECaseStatus.Resolved:
                    return 4;
                case ECaseStatus.Closed:
                    return 5;
                default:
                    return 6;
            }
        }
        /// <summary>
        /// Only two request types have codes, 1 and 2; every other value, including an undefined
        /// one, maps to 0.
        /// </summary>
        private static int GetCaseServiceRequestType(EServiceRequestType serviceRequestType)
        {
            switch (serviceRequestType)
            {
                case EServiceRequestType.SERVICE_REQUEST:
                    return 1;
                case EServiceRequestType.PROACTIVE_REQUEST:
                    return 2;
                default:
                    return 0;
            }
        }
        /// <summary>
        /// Builds one string per alert of the case, in input order. EventId and TrapId are joined
        /// by an underscore, e.g. event 42 and trap 7 give "42_7"; when EventId is null or empty,
        /// the TrapId is used alone. Alerts are filtered by caseId again here, so callers may pass
        /// an unfiltered list.
        /// </summary>
        private static string[] GetAlertDetails(string caseId, IEnumerable<AlertDetails> caseAlerts)
        {
            List<string> alertDetails = new List<string>();
            foreach (var alert in caseAlerts.Where(x => x.CaseId == caseId))
            {
                if (!string.IsNullOrEmpty(alert.EventId))
                {
                    alertDetails.Add(alert.EventId + "_" + alert.TrapId);
                }
                else
                {
                    alertDetails.Add(alert.TrapId);
                }
            }
            return alertDetails.ToArray();
        }
        /// <summary>
        /// Sets the registration fields on a caller-supplied object, new or existing, and commits
        /// it. On success it sets IsRegistrationDone, the DMTF registration time and the fixed
        /// success code text. On failure only RegistrationErrorCode changes, so an existing
        /// instance keeps its earlier IsRegistrationDone and RegistrationTime.
        /// </summary>
        private static void UpdateRegistrationStatus(bool isRegistrationSuccess, DateTime registrationDate, string registrationErrorMessage, ManagementObject registrationMgmtObject)
        {
            logger.Info($"Updating registration status | IsSuccess : {isRegistrationSuccess}");

            if (isRegistrationSuccess)
            {
                registrationMgmtObject["IsRegistrationDone"] = true;
                registrationMgmtObject["RegistrationTime"] = ManagementDateTimeConverter.ToDmtfDateTime(registrationDate);
                registrationMgmtObject["RegistrationErrorCode"] = $"{RegistrationConstants.SuccessCode.Code} : {RegistrationConstants.SuccessCode.Description}";
            }
            else
            {
                registrationMgmtObject["RegistrationErrorCode"] = registrationErrorMessage;
            }

            registrationMgmtObject.Put();
        }
        /// <summary>
        /// Writes DateTime.MinValue as the current local time. Any other value is formatted as
        /// given into DMTF form: yyyymmddHHMMSS.mmmmmm followed by the UTC offset in minutes.
        /// </summary>
        private static string GetDmtfDate(DateTime expiryDate)
        {
            string dmtfDate = ManagementDateTimeConverter.ToDmtfDateTime(DateTime.Now);
            if (expiryDate != DateTime.MinValue)
            {
                dmtfDate = ManagementDateTimeConverter.ToDmtfDateTime(expiryDate);
            }

            return dmtfDate;
        }

        /// <summary>
        /// Expects a numeric string. long.Parse throws on null, empty or non-numeric input; that
        /// error, or any conversion error, is logged and returned as an empty string so the caller
        /// still writes the rest of the instance.
        /// </summary>
        private static string GetDmtfDate(string createdOn)
        {
            try
            {
                return ManagementDateTimeConverter.ToDmtfDateTime(long.Parse(createdOn).ConvertToSystemDateTimeFromUnixTimeStamp());
            }
            catch (Exception ex)
            {
                logger.Error($"Failed to fetch case creation time. Exception : {ex.Message}");
                return string.Empty;
            }
        }

        /// <summary>
        /// Holds one WQL text that selects every instance and property of a class, e.g. "Select *
        /// from DSA_CaseInformation"; filtering by device or case happens afterwards, in memory.
        /// </summary>
        private class QueryWQLQuery
        {
            public QueryWQLQuery(string classPath)
            {
                QueryString = "Select * from " + classPath;
            }
            public string QueryString { get; }
        }
    }
}
