namespace Torritix.SupportAssist.Client.Utilities.Contracts
{
    /// <summary>
    /// The native functions that the client calls.
    /// </summary>
    public interface IDllImports
    {
    }
}
