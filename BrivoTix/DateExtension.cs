using System;

namespace BrivoTix
{
    public static class DateExtension
    {
        /// <summary>
        /// Weekday, date, month, year and time, e.g. "Monday 14 December 2026 10:30".
        /// </summary>
        public static string GetFormattedFullDate(this DateTime date)
        {
            return date.ToString("dddd d MMMM yyyy HH:mm");
        }

        /// <summary>
        /// Date and time in digits, e.g. "14.12.2026 10:30".
        /// </summary>
        public static string GetFormattedShortDate(this DateTime date)
        {
            return date.ToString("dd.MM.yyyy HH:mm");
        }

        /// <summary>
        /// Up to the next whole or half hour; a time already on one is kept. Seconds are dropped.
        /// </summary>
        public static DateTime RoundUpHalfHour(this DateTime date)
        {
            var start = new DateTime(date.Year, date.Month, date.Day, date.Hour, 0, 0, date.Kind);
            var sinceHour = date - start;
            if (sinceHour == TimeSpan.Zero)
                return start;
            return sinceHour <= TimeSpan.FromMinutes(30) ? start.AddMinutes(30) : start.AddHours(1);
        }

        /// <summary>
        /// To the nearest multiple of the given minutes; halfway rounds up.
        /// </summary>
        public static TimeSpan RoundToNearestMinutes(this TimeSpan time, int minutes)
        {
            var step = TimeSpan.FromMinutes(minutes).Ticks;
            return new TimeSpan((time.Ticks + step / 2) / step * step);
        }

        /// <summary>
        /// "Today" or "Tomorrow" for those days, otherwise the date in the given format.
        /// </summary>
        public static string HumanIfTodayOrTomorrow(this DateTime date, string format)
        {
            if (date.Date == DateTime.Today)
                return date.GetText("Date.Today");
            if (date.Date == DateTime.Today.AddDays(1))
                return date.GetText("Date.Tomorrow");
            return date.ToString(format);
        }
    }
}
