using System;
using System.Globalization;
using System.IO;

namespace Syrira.Infra.CommonExtensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// True when the text holds something other than white space.
        /// </summary>
        public static bool WithStringContent(this string text)
        {
            return !string.IsNullOrWhiteSpace(text);
        }

        public static bool IgnoreCaseEquals(this string text, string other)
        {
            return string.Equals(text, other, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The trimmed text; an empty one for null.
        /// </summary>
        public static string SafeTrim(this string text)
        {
            return text == null ? string.Empty : text.Trim();
        }

        /// <summary>
        /// Writes this text as the whole content of the file at path.
        /// </summary>
        public static void WriteAllText(this string content, string path)
        {
            System.IO.File.WriteAllText(path, content);
        }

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

        public static bool IsFileExists(this string path)
        {
            return File.Exists(path);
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
