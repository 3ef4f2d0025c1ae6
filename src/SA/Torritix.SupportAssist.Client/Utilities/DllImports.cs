using Torritix.SupportAssist.Client.Utilities.Contracts;

namespace Torritix.SupportAssist.Client.Utilities
{
    /// <inheritdoc />
    public class DllImports : IDllImports
    {
    }
}
