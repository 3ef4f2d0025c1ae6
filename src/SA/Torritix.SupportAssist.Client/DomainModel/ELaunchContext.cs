namespace Torritix.SupportAssist.Client.DomainModel
{
    /// <summary>
    /// The context the client runs in.
    /// </summary>
    public enum ELaunchContext
    {
        /// <summary>The system tray.</summary>
        SystemTray
    }
}
