using System;
using System.Globalization;

namespace Syrira.Infra.CommonExtensions
{
    public static class DateTimeExtensions
    {
        /// <summary>
        /// How long ago the time was: positive for a time in the past.
        /// </summary>
        public static TimeSpan RelativeToNow(this DateTime time)
        {
            return DateTime.Now - time;
        }

        /// <summary>
        /// The month as a chart label, for example "Jan 2020".
        /// </summary>
        public static string ToFriendlyLabel_Months(this DateTime time)
        {
            return time.ToString("MMM yyyy", CultureInfo.InvariantCulture);
        }
    }
}
