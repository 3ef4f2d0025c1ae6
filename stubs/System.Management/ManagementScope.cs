// Stand-in for System.Management off Windows.
namespace System.Management
{
    /// <summary>
    /// A WMI namespace.
    /// </summary>
    public class ManagementScope
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ManagementScope"/> class.
        /// </summary>
        public ManagementScope(string path)
        {
            Path = path;
        }

        internal string Path { get; }
    }
}
