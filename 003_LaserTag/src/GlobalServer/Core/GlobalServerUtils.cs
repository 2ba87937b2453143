/*
 * Converts between millisecond Unix timestamps and local DateTime values, and formats a date as a
 * day string.
 */
using System;

namespace LaserTag.GlobalServer.Core
{
    public static class GlobalServerUtils
    {
        private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0);
        /// <summary>
        /// Captured once when the type initialises, from the current date, so a later
        /// daylight-saving change is not reflected.
        /// </summary>
        private static readonly TimeSpan ZoneOffset = TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now);

        public static DateTime DateByTimestamp(long timestamp)
        {
            // For example, 3,600,000 ms is the epoch plus one hour; with a +2 h offset, the result
            // reads 03:00 on the epoch day.
            var result = UnixEpoch + TimeSpan.FromMilliseconds(timestamp) + ZoneOffset;
            return result;
        }

        public static long TimestampByDate(DateTime date)
        {
            // The inverse of DateByTimestamp: the offset and the epoch ticks are taken off, and
            // the fractional milliseconds are dropped by the long cast.
            var timestampGMT = new TimeSpan(date.Ticks) - ZoneOffset - new TimeSpan(UnixEpoch.Ticks);
            var result = (long) timestampGMT.TotalMilliseconds;
            return result;
        }

        public static string ToDayString(DateTime date)
        {
            // The invariant culture always gives a two-digit day, the full English month name and
            // a four-digit year.
            return date.ToString("dd MMMM yyyy", System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
