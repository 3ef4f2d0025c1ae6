namespace Torritix.SupportAssist.Client.DomainModel
{
    /// <summary>
    /// The constants of the device's registration.
    /// </summary>
    public static class RegistrationConstants
    {
        /// <summary>
        /// The code and description of a successful registration.
        /// </summary>
        public static readonly (string Code, string Description) SuccessCode = ("0", "Registration successful");
    }
}
