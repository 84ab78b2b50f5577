/*
 * Formats times for display. A seconds count becomes minutes and zero-padded seconds. A DateTime
 * becomes text shaped by the current UI culture: English cultures get "Today" and "Yesterday"
 * labels and a lowercase 12-hour clock.
 */
using System;
using System.Threading;

namespace MILATOR.Wordwall.Toolbox.DateAndTime
{
    public static class DateTimeExtensions
    {
        public static string ToReadableTime(this int totalSeconds)
        {
            int minutes = totalSeconds / 60;
            int seconds = totalSeconds % 60;

            // 125 gives "2:05" and 600 gives "10:00"; minutes are not capped, so 3700 gives
            // "61:40".
            string separator = seconds < 10 ? ":0" : ":";

            return minutes.ToString() + separator + seconds.ToString();
        }

        public static string ToReadableText(this DateTime dateTime)
        {
            var culture = Thread.CurrentThread.CurrentUICulture;

            if (culture.Name.StartsWith("en"))
            {
                if (dateTime.Date == DateTime.Now.Date)
                {
                    return @"Today, " + dateTime.ToString(@"h:mm tt", culture).ToLower();
                }
                // Midnight at the start of yesterday, compared with the date part only, so any
                // time on that day matches.
                var yesterday = DateTime.Now.Date - new TimeSpan(1, 0, 0, 0);
                if (dateTime.Date == yesterday)
                {
                    return @"Yesterday, " + dateTime.ToString(@"h:mm tt", culture).ToLower();
                }
                return dateTime.ToString(@"MMMM d, ", culture) + dateTime.ToString(@"h:mm tt", culture).ToLower();
            }

            // Other cultures always show the month name, the day and 24-hour HH:mm.
            return dateTime.ToString(@"MMMM d, ", culture) + dateTime.ToString(@"HH:mm", culture).ToLower();
        }
    }
}
