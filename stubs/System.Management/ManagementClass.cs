// Stand-in for System.Management off Windows.
using System.IO;

namespace System.Management
{
    /// <summary>
    /// A WMI class.
    /// </summary>
    public class ManagementClass
    {
        private readonly string _scope;
        private readonly string _className;

        /// <summary>
        /// Initializes a new instance of the <see cref="ManagementClass"/> class.
        /// </summary>
        public ManagementClass(ManagementScope scope, ManagementPath path, ObjectGetOptions options)
            : this(scope.Path, path.Path, options)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ManagementClass"/> class.
        /// </summary>
        public ManagementClass(string scope, string path, ObjectGetOptions options)
        {
            _scope = scope;
            _className = path;
        }

        /// <summary>
        /// Gets the class's instances.
        /// </summary>
        public ManagementObjectCollection GetInstances()
        {
            return Repository.GetInstances(_scope, _className);
        }

        /// <summary>
        /// Creates a new instance, stored when it is put.
        /// </summary>
        public ManagementObject CreateInstance()
        {
            return new ManagementObject(Path.Combine(Repository.Folder(_scope), _className, Guid.NewGuid().ToString("N") + ".json"));
        }
    }
}
