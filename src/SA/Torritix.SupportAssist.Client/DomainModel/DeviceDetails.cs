namespace Torritix.SupportAssist.Client.DomainModel
{
    /// <summary>
    /// The details of this device.
    /// </summary>
    public class DeviceDetails
    {
        /// <summary>
        /// Gets or sets the device's name.
        /// </summary>
        public string DeviceName { get; set; }
    }
}
