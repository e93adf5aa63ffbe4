/*
 * Counts whole milliseconds since the UTC epoch; the format methods add a count back onto the
 * epoch, convert it to local time and format the result.
 */
using System;
using System.Globalization;

namespace Probe_API.Tools
{
    /// <summary>
    /// The clock as Android code reads it: milliseconds since 1970-01-01 UTC, formatted in local
    /// time.
    /// </summary>
    public static class AndroidSystem
    {
        private static readonly DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public static long currentTimeMillis()
        {
            // The cast drops any fractional millisecond.
            return (long)(DateTime.UtcNow - epoch).TotalMilliseconds;
        }

        public static string currentTimeMillisFormat(long now, string format)
        {
            // The invariant culture keeps the digits the same under any machine culture, so the
            // MMddyyyy and HHmmss helpers give eight and six digits.
            return epoch.AddMilliseconds(now).ToLocalTime().ToString(format, CultureInfo.InvariantCulture);
        }

        public static string currentTimeMillisToMMddyyyy(long now)
        {
            return currentTimeMillisFormat(now, "MMddyyyy");
        }

        public static string currentTimeMillisToHHmmss(long now)
        {
            return currentTimeMillisFormat(now, "HHmmss");
        }
    }
}
