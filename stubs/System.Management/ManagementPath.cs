// Stand-in for System.Management off Windows.
namespace System.Management
{
    /// <summary>
    /// The path of a WMI class.
    /// </summary>
    public class ManagementPath
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ManagementPath"/> class.
        /// </summary>
        public ManagementPath(string path)
        {
            Path = path;
        }

        /// <summary>
        /// Internal and read-only here; public and settable in System.Management.
        /// </summary>
        internal string Path { get; }
    }
}
