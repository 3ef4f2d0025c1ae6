/*
 * Keeps one shared dependency container for the WMI plugin. The first Register call builds it from
 * the given agent and the plugin's WMI-related services, all registered as singletons. Later calls
 * return the cached provider until ServiceProvider is set back to null. The resolver object itself
 * is created lazily under a lock the first time Instance is read.
 */
using Torritix.Client.Framework.Interfaces;
using Torritix.SupportAssist.Client.ServiceRegistry;
using Torritix.SupportAssist.Client.Utilities;
using Torritix.SupportAssist.Client.Utilities.Contracts;
using Microsoft.Extensions.DependencyInjection;
using System.Runtime.Versioning;

namespace Torritix.SupportAssist.Client.Plugin.Wmi
{
    [SupportedOSPlatform("windows")]
    public class WmiDependencyResolver
    {
        /// <summary>
        /// Created on the first read of Instance and then returned to every caller in the process.
        /// </summary>
        private static WmiDependencyResolver instance;
        /// <summary>
        /// Guards creation of instance so that concurrent first reads of Instance cannot build two
        /// resolvers.
        /// </summary>
        private static readonly object locker = new();

        /// <summary>
        /// Gets or sets the service provider.
        /// </summary>
        public IServiceProvider ServiceProvider { get; set; }

        #region Singleton Implementation

        /// <summary>
        /// Gets an instance of the WmiDependencyResolver class.
        /// </summary>
        public static WmiDependencyResolver Instance
        {
            get
            {
                // Holding the lock across both the null check and the assignment makes them one
                // step, so two threads cannot each see null and create separate objects.
                lock (locker)
                {
                    if (instance == null)
                    {
                        instance = new WmiDependencyResolver();
                    }

                    return instance;
                }
            }
        }

        /// <summary>
        /// Private Constructor to avoid instantiation of the WmiDependencyResolver class from outside
        /// </summary>
        private WmiDependencyResolver()
        {
        }
        #endregion

        /// <summary>
        /// Method to register all the dependency.
        /// </summary>
        public IServiceProvider Register(IAgent agent)
        {
            #region Service registration to container

            // Once a provider exists it is reused, and the agent passed to later calls is ignored.
            // Clearing ServiceProvider, as WmiManager.OnStopPlugin does, makes the next call build
            // a fresh container with new singletons.
            if (ServiceProvider is not null)
            {
                return ServiceProvider;
            }

            var services = new ServiceCollection();
            // The parameter is typed IAgent, so this exact agent object is registered under IAgent
            // and given to any service in this container that asks for one.
            services.AddSingleton(agent);
            services.AddSingleton<IPluginResolver, PluginResolver>();
            services.AddSingleton<IDllImports, DllImports>();
            services.AddSingleton<IServiceWindowLauncher, ServiceWindowLauncher>();
            services.AddSingleton<IWmiService, WmiService>();
            ServiceProvider = services.BuildServiceProvider();
            #endregion
            return ServiceProvider;
        }
    }

}
