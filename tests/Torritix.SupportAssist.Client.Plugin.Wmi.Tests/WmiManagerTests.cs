/*
 * Tests start the WMI plug-in the way the agent does, raise agent events at it, then query the
 * root\SupportAssist namespace to check which class instances exist and what they hold. Each test
 * gets its own repository folder, passed through the WMI_REPOSITORY environment variable, and an
 * agent loaded from sample.json whose data store and policy plug-ins the tests change directly.
 * Raise sends events through the agent by name, while Instances and Namespaces read the results
 * back. Parallel runs are turned off because the tests share that environment variable and the
 * static WmiDependencyResolver.Instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Management;
using System.Threading.Tasks;
using AgentHost;
using Torritix.SupportAssist.Client.AgentContracts;
using Torritix.SupportAssist.Client.DomainModel;
using Torritix.SupportAssist.Client.DomainModel.Registration.Args;
using Torritix.SupportAssist.Client.ServiceRegistry;
using Torritix.SupportAssist.Client.Utilities;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Torritix.SupportAssist.Client.Plugin.Wmi.Tests
{
    /// <summary>
    /// Starts the plug-in as the agent does, on a fresh WMI repository, and reads WMI back.
    /// </summary>
    public sealed class WmiManagerTests : IDisposable
    {
        /// <summary>
        /// The namespace that the plug-in installs and that every query in these tests reads from.
        /// </summary>
        private const string Scope = @"root\SupportAssist";
        /// <summary>
        /// The five classes that must be empty right after install and again after
        /// ClearAllLogsAsync.
        /// </summary>
        private static readonly string[] Classes = { "DSA_SystemInformation", "DSA_RegistrationInformation", "DSA_CaseInformation", "DSA_AlertInformation", "DSA_InstallerInformation" };

        /// <summary>
        /// xUnit creates a new class instance for each test, so the Guid gives every test a
        /// separate folder under the temp path.
        /// </summary>
        private readonly string _repository = Path.Combine(Path.GetTempPath(), "wmi-tests-" + Guid.NewGuid().ToString("N"));
        private readonly Agent _agent = Agent.Load(Path.Combine(AppContext.BaseDirectory, "sample.json"));
        private readonly CentralDataStore _store;
        private readonly PolicyManager _policy;
        private readonly WmiManager _plugin;

        public WmiManagerTests()
        {
            // Set before the plug-in is built or started. The device SKU test shows that WMI data
            // is read from files under this folder.
            Environment.SetEnvironmentVariable("WMI_REPOSITORY", _repository);
            // Cast to the concrete types so tests can change cases, versions and feature flags
            // that the plug-in will then read.
            _store = (CentralDataStore)_agent.GetPlugin(typeof(ICentralDataStore));
            _policy = (PolicyManager)_agent.GetPlugin(typeof(IPolicyManager));
            _plugin = new WmiManager(_agent);
        }

        public void Dispose()
        {
            // Runs even when a test has already stopped the plug-in. The Stop test starts the
            // plug-in again, and this call stops that second start.
            _plugin.OnStopPlugin();
            // The folder may never be created, for example when the WMI feature is off.
            if (Directory.Exists(_repository))
            {
                Directory.Delete(_repository, true);
            }
        }

        [Fact]
        public void Start_InstallsTheNamespaceAndItsClasses()
        {
            // The plug-in info is read before start, so it does not depend on the lifecycle.
            Assert.Equal(new Guid("{5bfbe09c-ee22-4775-99bd-784a5cacb868}"), _plugin.GetAgentPluginInfo().PluginGuid);

            _plugin.OnStartPlugin();

            Assert.Contains("SupportAssist", Namespaces());
            // Each query returning empty rather than failing shows that all five classes exist
            // after install.
            Assert.All(Classes, className => Assert.Empty(Instances(className)));
        }

        [Fact]
        public void RegistrationSuccess_WritesSystemAndRegistrationInformation()
        {
            _plugin.OnStartPlugin();

            Raise(ECentralDataStoreEvents.OnRegistrationStatusChange, new RegistrationStatusChangeInfoEventArgs { IsSuccess = true });

            ManagementObject system = Assert.Single(Instances("DSA_SystemInformation"));
            Assert.Equal("DESKTOP-7Q2K9", system["Name"]);
            Assert.Equal(true, system["IsConfigurationSet"]);
            Assert.Equal(1, system["Entitlement"]);
            // Dates are compared as DMTF strings converted from the store's own values, so the
            // test does not depend on sample timestamps.
            Assert.Equal(ManagementDateTimeConverter.ToDmtfDateTime(_store.Warranty.ExpiryDate), system["EntitlementExpiryDate"]);
            Assert.Equal("4.6.1", system["Version"]);
            ManagementObject registration = Assert.Single(Instances("DSA_RegistrationInformation"));
            Assert.Equal("DESKTOP-7Q2K9", registration["InstanceID"]);
            Assert.Equal(true, registration["IsRegistrationDone"]);
            Assert.Equal(ManagementDateTimeConverter.ToDmtfDateTime(_store.RegistrationDetails.ModifiedDate), registration["RegistrationTime"]);
            // The error code is written as the numeric code and the message joined by " : ".
            Assert.Equal("0 : Registration successful", registration["RegistrationErrorCode"]);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void RegistrationFailedOrOtherTag_WritesSystemInformationOnly(bool registrationTag)
        {
            _plugin.OnStartPlugin();

            // A failed registration and a tag that is not registration args both still refresh
            // system information.
            Raise(ECentralDataStoreEvents.OnRegistrationStatusChange, registrationTag ? new RegistrationStatusChangeInfoEventArgs { IsSuccess = false } : "other");

            Assert.Single(Instances("DSA_SystemInformation"));
            Assert.Empty(Instances("DSA_RegistrationInformation"));
        }

        [Fact]
        public void CasesAdded_WritesOneInstanceEachAndUpdatesInPlace()
        {
            _plugin.OnStartPlugin();

            Raise(ECentralDataStoreEvents.OnAddedCaseInformation, new List<string> { "C1001", "C1002" });
            _store.Cases[0].Title = "Hard drive replaced";
            // The second event for C1001 comes after its title changed, so the single C1001
            // instance must carry the new description.
            Raise(ECentralDataStoreEvents.OnAddedCaseInformation, new List<string> { "C1001" });

            List<ManagementObject> cases = Instances("DSA_CaseInformation");
            // Order() sorts the IDs, so the order of query results does not matter.
            Assert.Equal(new[] { "C1001", "C1002" }, cases.Select(x => (string)x["CaseID"]).Order());
            ManagementObject first = cases.Single(x => (string)x["CaseID"] == "C1001");
            Assert.Equal("DESKTOP-7Q2K9", first["InstanceID"]);
            Assert.Equal("Hard drive replaced", first["Description"]);
            Assert.Equal(2, first["Type"]);
            Assert.Equal(1, first["Status"]);
            // Epoch seconds 1764500000 are converted through the same extension the plug-in's
            // store data uses, then to DMTF.
            Assert.Equal(ManagementDateTimeConverter.ToDmtfDateTime(1764500000L.ConvertToSystemDateTimeFromUnixTimeStamp()), first["CaseCreationTime"]);
            // The entry "7_2000" pairs the EventID 7 and TrapID 2000 that the alert test expects
            // for the same alert.
            Assert.Equal(new[] { "7_2000" }, first["AlertDetails"]);
        }

        [Fact]
        public void CasesAddedEmptyOrUnknown_WritesNothing()
        {
            _plugin.OnStartPlugin();

            Raise(ECentralDataStoreEvents.OnAddedCaseInformation, new List<string>());
            // Neither an empty list nor an ID that is not in the store, such as C404, produces an
            // instance.
            Raise(ECentralDataStoreEvents.OnAddedCaseInformation, new List<string> { "C404" });

            Assert.Empty(Instances("DSA_CaseInformation"));
        }

        [Fact]
        public void AlertsUpdatedTwice_ReplacesAlertsAndLogsTheirCases()
        {
            _plugin.OnStartPlugin();

            Raise(ECentralDataStoreEvents.OnAlertsUpdated, null);
            // Enabling SupportAssist refreshes alerts a second time. Three TrapIDs rather than six
            // show that the alerts are replaced, not appended.
            Raise(ECentralDataStoreEvents.OnSupportAssistEnabled, null);

            List<ManagementObject> alerts = Instances("DSA_AlertInformation");
            Assert.Equal(new[] { "1107", "2000", "2013" }, alerts.Select(x => (string)x["TrapID"]).Order());
            ManagementObject first = alerts.Single(x => (string)x["TrapID"] == "2000");
            Assert.Equal("DESKTOP-7Q2K9", first["InstanceID"]);
            Assert.Equal("7", first["EventID"]);
            Assert.Equal("SMART threshold exceeded", first["AlertDescription"]);
            Assert.Equal(ManagementDateTimeConverter.ToDmtfDateTime(1764499000L.ConvertToSystemDateTimeFromUnixTimeStamp()), first["AlertTime"]);
            // Cases C1001 and C1002 are written from the alerts, with no case event raised.
            Assert.Equal(new[] { "C1001", "C1002" }, Instances("DSA_CaseInformation").Select(x => (string)x["CaseID"]).Order());
        }

        [Fact]
        public async Task SaveSystemInformation_CreatesThenUpdatesInPlace()
        {
            _plugin.OnStartPlugin();

            await _plugin.SaveSystemInformationAsync();
            _store.InstallDetails.Version = "4.7.0";
            // The second save must update the existing instance, so exactly one remains and it
            // shows the new version.
            await _plugin.SaveSystemInformationAsync();

            Assert.Equal("4.7.0", Assert.Single(Instances("DSA_SystemInformation"))["Version"]);
        }

        [Fact]
        public async Task DeviceSku_ReadsWin32ComputerSystemOrGivesEmpty()
        {
            _plugin.OnStartPlugin();
            // With no Win32_ComputerSystem data in the repository, the SKU comes back as an empty
            // string.
            Assert.Equal(string.Empty, await _plugin.GetDeviceSkuAsync());

            string folder = Path.Combine(_repository, "root", "cimv2", "Win32_ComputerSystem");
            Directory.CreateDirectory(folder);
            // Writes a JSON file that acts as a Win32_ComputerSystem instance carrying
            // SystemSKUNumber.
            File.WriteAllText(Path.Combine(folder, "device.json"), "{\"SystemSKUNumber\": \"0A1B\"}");

            Assert.Equal("0A1B", await _plugin.GetDeviceSkuAsync());
        }

        [Fact]
        public async Task ClearAllLogs_DeletesEveryInstance()
        {
            _plugin.OnStartPlugin();
            Raise(ECentralDataStoreEvents.OnRegistrationStatusChange, new RegistrationStatusChangeInfoEventArgs { IsSuccess = true });
            Raise(ECentralDataStoreEvents.OnAlertsUpdated, null);
            // No event writes installer information, so the test creates that instance itself to
            // prove ClearAllLogsAsync deletes it too.
            ManagementObject installer = new ManagementClass(Scope, "DSA_InstallerInformation", null).CreateInstance();
            installer["InstanceID"] = "DESKTOP-7Q2K9";
            installer.Put();

            await _plugin.ClearAllLogsAsync();

            Assert.All(Classes, className => Assert.Empty(Instances(className)));
        }

        [Fact]
        public async Task Uninstall_RemovesTheNamespace()
        {
            _plugin.OnStartPlugin();

            Assert.True(await _plugin.UninstallWmiClassesAsync());
            Assert.DoesNotContain("SupportAssist", Namespaces());
            // A second uninstall, with the namespace already gone, still returns true.
            Assert.True(await _plugin.UninstallWmiClassesAsync());
        }

        [Fact]
        public void Stop_UnregistersRegistrationAndDropsTheContainer()
        {
            _plugin.OnStartPlugin();
            // Captured so the test can check that a restart builds a new container.
            IServiceProvider first = WmiDependencyResolver.Instance.ServiceProvider;

            _plugin.OnStopPlugin();
            // Stop unregisters the handler, so this event must write nothing.
            Raise(ECentralDataStoreEvents.OnRegistrationStatusChange, new RegistrationStatusChangeInfoEventArgs { IsSuccess = true });

            Assert.Empty(Instances("DSA_SystemInformation"));
            Assert.Null(WmiDependencyResolver.Instance.ServiceProvider);
            _plugin.OnStartPlugin();
            Assert.NotSame(first, WmiDependencyResolver.Instance.ServiceProvider);
        }

        [Fact]
        public async Task FeatureOff_InstallsNothingHandlesNothingAndRefusesUninstall()
        {
            // Turned off before start, so start skips installing.
            _policy.Features[EFeatureName.WindowsManagementInstrumentation] = false;

            _plugin.OnStartPlugin();
            // The repository folder is never created when nothing is installed.
            Assert.False(Directory.Exists(_repository));
            // Compiles the MOF directly, outside the plug-in, so the namespace exists. That lets
            // the checks below tell "handled nothing" apart from "nothing installed".
            new WmiService(_agent, new PluginResolver(), new ServiceWindowLauncher()).CompileMof("SupportAssist.mof");
            Raise(ECentralDataStoreEvents.OnRegistrationStatusChange, new RegistrationStatusChangeInfoEventArgs { IsSuccess = true });
            Raise(ECentralDataStoreEvents.OnAddedCaseInformation, new List<string> { "C1001" });
            Raise(ECentralDataStoreEvents.OnAlertsUpdated, null);

            Assert.All(Classes, className => Assert.Empty(Instances(className)));
            Assert.False(await _plugin.UninstallWmiClassesAsync());
            // The refused uninstall leaves the namespace in place.
            Assert.Contains("SupportAssist", Namespaces());
        }

        private static List<ManagementObject> Instances(string className)
        {
            // Runs a WQL query for every instance of the class in the SupportAssist scope.
            return new ManagementObjectSearcher(Scope, "select * from " + className).Get().Cast<ManagementObject>().ToList();
        }

        private static IEnumerable<string> Namespaces()
        {
            // Lists the names of all __NAMESPACE instances directly under root.
            return new ManagementClass(new ManagementScope(@"\\.\root"), new ManagementPath("__NAMESPACE"), null).GetInstances().Cast<ManagementObject>().Select(x => (string)x["Name"]);
        }

        private void Raise(ECentralDataStoreEvents eventName, object tag)
        {
            // The agent matches events by string, so the enum member's name is used as the event
            // name.
            _agent.RaiseEvent(eventName.ToString(), tag);
        }
    }
}
