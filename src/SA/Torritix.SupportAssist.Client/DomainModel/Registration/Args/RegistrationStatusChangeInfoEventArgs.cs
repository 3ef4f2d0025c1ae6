using System;

namespace Torritix.SupportAssist.Client.DomainModel.Registration.Args
{
    /// <summary>
    /// The tag of the registration status change event.
    /// </summary>
    public class RegistrationStatusChangeInfoEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets whether the registration succeeded.
        /// </summary>
        public bool IsSuccess { get; set; }
    }
}
