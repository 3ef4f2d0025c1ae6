// Stand-in for System.Management off Windows.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace System.Management
{
    /// <summary>
    /// The instances that a query or a class gives.
    /// </summary>
    public class ManagementObjectCollection : IEnumerable, IDisposable
    {
        private readonly List<ManagementObject> _objects;

        internal ManagementObjectCollection(IEnumerable<ManagementObject> objects)
        {
            _objects = objects.ToList();
        }

        /// <summary>
        /// Gets the number of instances.
        /// </summary>
        public int Count => _objects.Count;

        /// <inheritdoc />
        public IEnumerator GetEnumerator() => _objects.GetEnumerator();

        /// <inheritdoc />
        public void Dispose()
        {
        }
    }
}
