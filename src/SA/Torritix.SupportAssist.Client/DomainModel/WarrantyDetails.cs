using System;

namespace Torritix.SupportAssist.Client.DomainModel
{
    /// <summary>
    /// The warranty of this device.
    /// </summary>
    public class WarrantyDetails
    {
        /// <summary>
        /// Gets or sets the entitlement status.
        /// </summary>
        public int Status { get; set; }

        /// <summary>
        /// Gets or sets when the warranty expires.
        /// </summary>
        public DateTime ExpiryDate { get; set; }
    }
}
