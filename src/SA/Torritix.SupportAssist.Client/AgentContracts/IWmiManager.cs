using System.Threading.Tasks;

namespace Torritix.SupportAssist.Client.AgentContracts
{
    /// <summary>
    /// The interface published by the WMI plug-in.
    /// </summary>
    public interface IWmiManager
    {
        /// <summary>
        /// Gets the device SKU.
        /// </summary>
        Task<string> GetDeviceSkuAsync();

        /// <summary>
        /// Saves the system information into WMI.
        /// </summary>
        Task SaveSystemInformationAsync();

        /// <summary>
        /// Uninstalls the WMI classes.
        /// </summary>
        Task<bool> UninstallWmiClassesAsync();

        /// <summary>
        /// Clears all the information in WMI.
        /// </summary>
        Task ClearAllLogsAsync();
    }
}
