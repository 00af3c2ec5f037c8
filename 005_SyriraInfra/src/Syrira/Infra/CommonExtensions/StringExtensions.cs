using System;
using System.Globalization;

namespace Syrira.Infra.CommonExtensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// Formats with the invariant culture; a format that does not match its arguments gives the
        /// format text itself rather than an exception.
        /// </summary>
        public static string SafeFormat(this string format, params object[] args)
        {
            if (format == null)
                return string.Empty;

            try
            {
                return string.Format(CultureInfo.InvariantCulture, format, args);
            }
            catch (FormatException)
            {
                return format;
            }
        }
    }
}
