/*
 * Runs the WMI plug-in from the command line against an agent built from a JSON data file. Main
 * checks the first two arguments, loads the agent, prints the plug-in's name, version, id and
 * description, and starts the plug-in. It then either raises one central data store event through
 * the agent or awaits one of the plug-in's own operations, and finally stops the plug-in. The exit
 * code is 1 when the argument check fails and 0 after a command has run.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Torritix.Client.Framework.Common;
using Torritix.SupportAssist.Client.DomainModel;
using Torritix.SupportAssist.Client.DomainModel.Registration.Args;
using Torritix.SupportAssist.Client.Plugin.Wmi;

namespace AgentHost
{
    /// <summary>
    /// Does the agent's part: loads the WMI plug-in, starts it, runs one command and stops it.
    /// </summary>
    internal static class Program
    {
        private static readonly string[] Commands = { "start", "registration", "cases", "alerts", "enabled", "save", "sku", "clear", "uninstall" };

        private static async Task<int> Main(string[] args)
        {
            // Only the data file and the command word are checked here; the words after the
            // command are read only by the registration and cases commands.
            if (args.Length < 2 || !File.Exists(args[0]) || !Commands.Contains(args[1]))
            {
                Console.WriteLine("Usage: AgentHost <data file> start | registration true|false | cases ID... | alerts | enabled | save | sku | clear | uninstall");
                return 1;
            }

            // The same data file fills both the central data store and the policy manager that the
            // agent hands out through GetPlugin.
            var agent = Agent.Load(args[0]);
            var wmiManager = new WmiManager(agent);
            AgentPluginInfo info = wmiManager.GetAgentPluginInfo();
            Console.WriteLine($"{info.PluginName} {info.PluginVersion} {info.PluginGuid}: {info.PluginDescription}");
            // RaiseEvent reaches only the handlers registered with the agent by the time it is
            // called, so the plug-in is started before any event is raised.
            wmiManager.OnStartPlugin();
            switch (args[1])
            {
                case "registration":
                    // The agent keys handlers by the exact, case-sensitive event name, so the name
                    // comes from the enum's ToString.
                    agent.RaiseEvent(ECentralDataStoreEvents.OnRegistrationStatusChange.ToString(), new RegistrationStatusChangeInfoEventArgs { IsSuccess = bool.Parse(args[2]) });
                    break;
                case "cases":
                    // The tag is the list of IDs after the command: "cases A1 B2" sends ["A1",
                    // "B2"], and with no IDs the list is empty.
                    agent.RaiseEvent(ECentralDataStoreEvents.OnAddedCaseInformation.ToString(), args.Skip(2).ToList());
                    break;
                case "alerts":
                    agent.RaiseEvent(ECentralDataStoreEvents.OnAlertsUpdated.ToString(), null);
                    break;
                case "enabled":
                    agent.RaiseEvent(ECentralDataStoreEvents.OnSupportAssistEnabled.ToString(), null);
                    break;
                case "save":
                    await wmiManager.SaveSystemInformationAsync();
                    break;
                case "sku":
                    Console.WriteLine($"Device SKU: {await wmiManager.GetDeviceSkuAsync()}");
                    break;
                case "clear":
                    await wmiManager.ClearAllLogsAsync();
                    break;
                case "uninstall":
                    Console.WriteLine($"Uninstalled: {await wmiManager.UninstallWmiClassesAsync()}");
                    break;
            }

            wmiManager.OnStopPlugin();
            return 0;
        }
    }
}
