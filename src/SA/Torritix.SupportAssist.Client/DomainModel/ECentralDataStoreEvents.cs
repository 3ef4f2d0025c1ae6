namespace Torritix.SupportAssist.Client.DomainModel
{
    /// <summary>
    /// The events of the central data store; each member's name is the event's name.
    /// </summary>
    public enum ECentralDataStoreEvents
    {
        /// <summary>The registration status changed.</summary>
        OnRegistrationStatusChange,

        /// <summary>Cases were added; the tag holds their ids.</summary>
        OnAddedCaseInformation,

        /// <summary>The alerts were updated.</summary>
        OnAlertsUpdated,

        /// <summary>SupportAssist was enabled.</summary>
        OnSupportAssistEnabled
    }
}
