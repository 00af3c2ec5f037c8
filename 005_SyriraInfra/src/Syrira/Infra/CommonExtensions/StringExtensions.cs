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

        /// <summary>
        /// A hash of the characters alone, the same in every process and on every bitness, since two
        /// processes compare it; string.GetHashCode gives no such promise.
        /// </summary>
        public static int ToDeterministicHash(this string text)
        {
            unchecked
            {
                int firstHash = 5381;
                int secondHash = firstHash;

                for (int index = 0; index < text.Length; index += 2)
                {
                    firstHash = ((firstHash << 5) + firstHash) ^ text[index];
                    if (index == text.Length - 1)
                        break;
                    secondHash = ((secondHash << 5) + secondHash) ^ text[index + 1];
                }

                return firstHash + (secondHash * 1566083941);
            }
        }
    }
}
