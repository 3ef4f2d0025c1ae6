using System;

namespace Torritix.SupportAssist.Client.DomainModel
{
    /// <summary>
    /// The response of the device's registration.
    /// </summary>
    public class RegisterResponse
    {
        /// <summary>
        /// Gets or sets the registration id; empty while the device is not registered.
        /// </summary>
        public string RegistrationId { get; set; }

        /// <summary>
        /// Gets or sets when the registration last changed.
        /// </summary>
        public DateTime ModifiedDate { get; set; }
    }
}
