// Stand-in for System.Management off Windows.
using System.Collections.Generic;

namespace System.Management
{
    /// <summary>
    /// A WMI object's properties.
    /// </summary>
    public class ManagementBaseObject
    {
        internal Dictionary<string, object> Properties { get; } = new(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Gets or sets a property's value; null when it has none.
        /// </summary>
        public object this[string propertyName]
        {
            get => Properties.GetValueOrDefault(propertyName);
            set => Properties[propertyName] = value;
        }
    }
}
