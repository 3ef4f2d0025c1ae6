// Stand-in for System.Management off Windows.
using System.Text.RegularExpressions;

namespace System.Management
{
    /// <summary>
    /// Runs a query <c>select ... from Class</c> in a namespace.
    /// </summary>
    public class ManagementObjectSearcher
    {
        private readonly string _scope;
        private readonly string _queryString;

        /// <summary>
        /// Initializes a new instance of the <see cref="ManagementObjectSearcher"/> class on <c>root\cimv2</c>.
        /// </summary>
        public ManagementObjectSearcher(string queryString)
            : this(@"root\cimv2", queryString)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ManagementObjectSearcher"/> class.
        /// </summary>
        public ManagementObjectSearcher(string scope, string queryString)
        {
            _scope = scope;
            _queryString = queryString;
        }

        /// <summary>
        /// Gets the instances of the class that the query names.
        /// </summary>
        public ManagementObjectCollection Get()
        {
            Match from = Regex.Match(_queryString, @"\bfrom\s+(\w+)", RegexOptions.IgnoreCase);
            if (!from.Success)
            {
                throw new ArgumentException($"Invalid query: {_queryString}");
            }

            return Repository.GetInstances(_scope, from.Groups[1].Value);
        }
    }
}
