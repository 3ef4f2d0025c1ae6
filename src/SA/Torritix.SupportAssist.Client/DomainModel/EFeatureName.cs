namespace Torritix.SupportAssist.Client.DomainModel
{
    /// <summary>
    /// The features that the policy manager turns on and off.
    /// </summary>
    public enum EFeatureName
    {
        /// <summary>Publishing the client's state into WMI.</summary>
        WindowsManagementInstrumentation
    }
}
