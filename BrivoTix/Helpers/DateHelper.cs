using System;
using System.Globalization;

namespace BrivoTix.Helpers
{
    /// <summary>
    /// Texts for the times of a public-transport trip. The string forms take the "HH:mm" times
    /// that the trip's legs show.
    /// </summary>
    public static class DateHelper
    {
        /// <summary>
        /// The length of the time between start and end, e.g. "1 h 25 min" or "40 min".
        /// </summary>
        public static string GetTimeRange(DateTime start, DateTime end) => FormatShort(end - start);

        public static string GetTimeRange(string start, string end) => FormatShort(Between(start, end));

        /// <summary>
        /// The same length in words for the screen reader, e.g. "1 hour 25 minutes".
        /// </summary>
        public static string GetTimeRangeVoiceOver(string start, string end)
        {
            var range = Between(start, end);
            var hours = (int)range.TotalHours;
            var minutes = $"{range.Minutes} {Text(range.Minutes == 1 ? "Date.Minute" : "Date.Minutes")}";
            return hours > 0 ? $"{hours} {Text(hours == 1 ? "Date.Hour" : "Date.Hours")} {minutes}" : minutes;
        }

        /// <summary>
        /// "Today", "Tomorrow" or the day and month.
        /// </summary>
        public static string HumanizedDate(DateTime date) => date.HumanIfTodayOrTomorrow("dd.MM");

        public static string HumanizedDate(string time) =>
            DateTime.TryParse(time, CultureInfo.InvariantCulture, DateTimeStyles.None, out var date) ? HumanizedDate(date) : time;

        static string FormatShort(TimeSpan range)
        {
            var hours = (int)range.TotalHours;
            var minutes = $"{range.Minutes} {Text("Date.Min")}";
            return hours > 0 ? $"{hours} {Text("Date.h")} {minutes}" : minutes;
        }

        /// <summary>
        /// An end before the start is on the next day.
        /// </summary>
        static TimeSpan Between(string start, string end)
        {
            var range = TimeSpan.Parse(end, CultureInfo.InvariantCulture) - TimeSpan.Parse(start, CultureInfo.InvariantCulture);
            return range < TimeSpan.Zero ? range.Add(TimeSpan.FromDays(1)) : range;
        }

        static string Text(string key) => typeof(DateHelper).GetText(key);
    }
}
