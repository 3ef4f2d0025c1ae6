// Stand-in for WMI off Windows: the repository is a folder, a namespace a folder in it, a class a folder in
// its namespace and an instance one JSON file of its properties.
using System;
using System.IO;
using System.Linq;

namespace System.Management
{
    internal static class Repository
    {
        /// <summary>
        /// Gets the folder of a namespace or class path such as <c>\\.\root\SupportAssist</c>, in the folder named by
        /// WMI_REPOSITORY, else in <c>wmi</c> in the temp folder.
        /// </summary>
        internal static string Folder(string wmiPath)
        {
            string root = Environment.GetEnvironmentVariable("WMI_REPOSITORY");
            if (string.IsNullOrEmpty(root))
            {
                root = Path.Combine(Path.GetTempPath(), "wmi");
            }

            return Path.Combine(root, wmiPath.Replace(@"\\.\", string.Empty).Replace('\\', Path.DirectorySeparatorChar));
        }

        /// <summary>
        /// Gets the instances of a class; those of <c>__NAMESPACE</c> are the namespace's sub-folders.
        /// </summary>
        internal static ManagementObjectCollection GetInstances(string scope, string className)
        {
            string folder = Folder(scope);
            if (className.Equals("__NAMESPACE", StringComparison.OrdinalIgnoreCase))
            {
                return new ManagementObjectCollection(Directory.GetDirectories(folder).Select(ns => new ManagementObject(null) { ["Name"] = Path.GetFileName(ns) }));
            }

            return new ManagementObjectCollection(Directory.GetFiles(Path.Combine(folder, className), "*.json").Select(ManagementObject.Load));
        }
    }
}
