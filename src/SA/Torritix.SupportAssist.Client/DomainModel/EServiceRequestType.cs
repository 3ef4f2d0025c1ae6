namespace Torritix.SupportAssist.Client.DomainModel
{
    /// <summary>
    /// The kind of a service request.
    /// </summary>
    public enum EServiceRequestType
    {
        /// <summary>A service request.</summary>
        SERVICE_REQUEST,

        /// <summary>A proactive request.</summary>
        PROACTIVE_REQUEST
    }
}
