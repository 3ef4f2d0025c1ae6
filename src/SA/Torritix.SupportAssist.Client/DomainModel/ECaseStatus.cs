namespace Torritix.SupportAssist.Client.DomainModel
{
    /// <summary>
    /// The status of a support case.
    /// </summary>
    public enum ECaseStatus
    {
        /// <summary>New.</summary>
        New,

        /// <summary>Open.</summary>
        Open,

        /// <summary>Being worked on.</summary>
        Working,

        /// <summary>Pending.</summary>
        Pending,

        /// <summary>Resolved.</summary>
        Resolved,

        /// <summary>Closed.</summary>
        Closed
    }
}
