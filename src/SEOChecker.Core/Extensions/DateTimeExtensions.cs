/*
 * Finds the next daily or weekly run time at a given hour and minute, compares dates by ticks, and
 * formats or defaults nullable dates.
 */
using System;

namespace SEOChecker.Core.Extensions
{
    public static class DateTimeExtensions
    {
        public static bool IsOlderThan(this DateTime date, DateTime compareDate)
        {
            return date.Ticks < compareDate.Ticks;
        }

        /// <summary>
        /// Example: if current is 14:30 and hour is 9, today's 09:00 has passed, so the result is
        /// tomorrow at 09:00. An exactly equal time is kept, and seconds are always zero.
        /// </summary>
        public static DateTime GetNextDailyDateTime(this DateTime current, int hour, int minute)
        {
            DateTime reportOutputTime = new DateTime(current.Year, current.Month, current.Day, hour, minute, 0);
            if (reportOutputTime.Ticks < current.Ticks)
            {
                reportOutputTime = reportOutputTime.AddDays(1);
            }
            return reportOutputTime;
        }

        /// <summary>
        /// The days value holds day digits, with Sunday as 1 through Saturday as 7. A substring
        /// check finds them, so "2,4" matches Monday and Wednesday. The method scans up to ten
        /// days, starting today at hour:minute. If no day matches, as with an empty string, it
        /// returns today's hour:minute unchanged.
        /// </summary>
        public static DateTime GetNextWeekyDateTime(this DateTime current, string days, int hour, int minute)
        {
            DateTime reportOutputTime = new DateTime(current.Year, current.Month, current.Day, hour, minute, 0);
            for (int x = 0; x < 10; x++)
            {
                DateTime dt = reportOutputTime.AddDays(x);
                if (days.Contains(GetDayOfWeekAsNumericString(dt)) && dt.Ticks >= current.Ticks)
                {
                    reportOutputTime = dt;
                    break;
                }
            }
            return reportOutputTime;
        }

        private static string GetDayOfWeekAsNumericString(DateTime dt)
        {
            return ((int)dt.DayOfWeek + 1).ToString();
        }

        public static string ToDisplayString(this DateTime? dt)
        {
            // A null date formats as DateTime.MinValue, giving "01 Jan 0001 00:00".
            return $"{dt.GetValueOrDefault():dd MMM yyyy HH:mm}";
        }

        public static DateTime GetValueOrNow(this DateTime? dt)
        {
            return !dt.HasValue ? DateTime.Now : dt.Value;
        }
    }
}
