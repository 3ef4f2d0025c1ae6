namespace Torritix.SupportAssist.Client.AgentContracts
{
    /// <summary>
    /// The interface published by the warranty plug-in.
    /// </summary>
    public interface IWarranty
    {
    }
}
