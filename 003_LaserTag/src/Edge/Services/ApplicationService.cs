/*
 * Converts between millisecond Unix timestamps and local DateTime values using a zone offset
 * captured once, and formats dates as month/day/year.
 */
using System;

namespace Edge.Services
{
    public static class ApplicationService
    {
        private static readonly DateTime UnixEpoch  = new DateTime(1970, 1, 1);
        private static readonly TimeSpan ZoneOffset = TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now);

        public static DateTime DateByTimestamp(long timestamp)
        {
            // Example: timestamp 0 with a +2 hour offset gives 1970-01-01 02:00.
            var result = UnixEpoch + TimeSpan.FromMilliseconds(timestamp) + ZoneOffset;
            return result;
        }

        public static long TimestampByDate(DateTime date)
        {
            // Inverse of DateByTimestamp: 1970-01-01 02:00 with a +2 hour offset returns 0.
            var result = new TimeSpan(date.Ticks) - ZoneOffset - new TimeSpan(UnixEpoch.Ticks);
            return (long)result.TotalMilliseconds;
        }

        public static string StringByDate(DateTime date)
        {
            return date.ToString("MM/dd/yyyy");
        }
    }
}
