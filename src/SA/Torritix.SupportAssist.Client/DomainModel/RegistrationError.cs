namespace Torritix.SupportAssist.Client.DomainModel
{
    /// <summary>
    /// The error of a failed registration.
    /// </summary>
    public class RegistrationError
    {
        /// <summary>
        /// Gets or sets the error code.
        /// </summary>
        public string ErrorCode { get; set; }

        /// <summary>
        /// Gets or sets the error message.
        /// </summary>
        public string ErrorMessage { get; set; }
    }
}
