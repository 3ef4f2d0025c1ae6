// Stand-in for System.Management off Windows.
namespace System.Management
{
    /// <summary>
    /// Options for getting a WMI object; none is used.
    /// </summary>
    public class ObjectGetOptions
    {
    }
}
