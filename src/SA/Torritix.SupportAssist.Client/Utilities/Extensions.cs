using System;
using System.Threading.Tasks;

namespace Torritix.SupportAssist.Client.Utilities
{
    /// <summary>
    /// The client's extension methods.
    /// </summary>
    public static class Extensions
    {
        /// <summary>
        /// Waits for a task and gets its result.
        /// </summary>
        public static T GetAsyncResult<T>(this Task<T> task)
        {
            return task.GetAwaiter().GetResult();
        }

        /// <summary>
        /// Compares two strings, ignoring case.
        /// </summary>
        public static bool EqualsIgnoreCase(this string value, string other)
        {
            return string.Equals(value, other, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Converts a Unix time stamp in seconds into the system's local time.
        /// </summary>
        public static DateTime ConvertToSystemDateTimeFromUnixTimeStamp(this long unixTimeStamp)
        {
            return DateTimeOffset.FromUnixTimeSeconds(unixTimeStamp).LocalDateTime;
        }
    }
}
