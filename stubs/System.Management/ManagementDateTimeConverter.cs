// Stand-in for System.Management off Windows.
using System.Globalization;

namespace System.Management
{
    /// <summary>
    /// Converts dates into the DMTF form that WMI uses.
    /// </summary>
    public static class ManagementDateTimeConverter
    {
        /// <summary>
        /// Gives <c>yyyyMMddHHmmss.ffffff</c>, then the sign and the offset from UTC in minutes, three digits.
        /// </summary>
        public static string ToDmtfDateTime(DateTime date)
        {
            int offset = (int)new DateTimeOffset(date).Offset.TotalMinutes;
            return date.ToString("yyyyMMddHHmmss.ffffff", CultureInfo.InvariantCulture) + (offset < 0 ? "-" : "+") + Math.Abs(offset).ToString("000", CultureInfo.InvariantCulture);
        }
    }
}
