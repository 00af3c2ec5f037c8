using System;
using System.Globalization;

namespace Syrira.Applications.ControlCenter3.Core.Managers
{
    /// <summary>
    /// One line of the statistics file the engine records: what was typed in one application and
    /// language on one day. The line reads
    /// Date,ApplicationId,Language,TypingSeconds,KeystrokesTyped,KeystrokesPredicted,WordsTyped,SpellingCorrections
    /// with the date as yyyy-MM-dd and the language as a three-letter code.
    /// </summary>
    internal class PersonalTypingStatisticsEntry
    {
        #region Columns

        internal DateTime Date { get; private set; }
        internal int ApplicationId { get; private set; }
        internal string Language { get; private set; }
        internal double TypingSeconds { get; private set; }
        internal long KeystrokesTyped { get; private set; }
        internal long KeystrokesPredicted { get; private set; }
        internal long WordsTyped { get; private set; }
        internal long SpellingCorrections { get; private set; }

        #endregion Columns

        /// <summary>
        /// The typing time the predicted keystrokes saved, at the pace the user typed the rest.
        /// </summary>
        internal double TimeGainedInSeconds
        {
            get { return KeystrokesTyped > 0 ? KeystrokesPredicted * TypingSeconds / KeystrokesTyped : 0; }
        }

        /// <summary>
        /// The entry of a line, or null for the header, a comment or a line that doesn't parse, so
        /// a line the engine left half written costs only itself.
        /// </summary>
        internal static PersonalTypingStatisticsEntry Parse(string line)
        {
            var columns = line.Split(',');
            if (columns.Length != 8)
                return null;

            var invariant = CultureInfo.InvariantCulture;
            DateTime date;
            int applicationId;
            double typingSeconds;
            long typed, predicted, words, corrections;
            if (!DateTime.TryParseExact(columns[0].Trim(), "yyyy-MM-dd", invariant, DateTimeStyles.None, out date)
                || !int.TryParse(columns[1].Trim(), NumberStyles.Integer, invariant, out applicationId)
                || !double.TryParse(columns[3].Trim(), NumberStyles.Float, invariant, out typingSeconds)
                || !long.TryParse(columns[4].Trim(), NumberStyles.Integer, invariant, out typed)
                || !long.TryParse(columns[5].Trim(), NumberStyles.Integer, invariant, out predicted)
                || !long.TryParse(columns[6].Trim(), NumberStyles.Integer, invariant, out words)
                || !long.TryParse(columns[7].Trim(), NumberStyles.Integer, invariant, out corrections))
                return null;

            return new PersonalTypingStatisticsEntry
            {
                Date = date,
                ApplicationId = applicationId,
                Language = columns[2].Trim().ToLowerInvariant(),
                TypingSeconds = typingSeconds,
                KeystrokesTyped = typed,
                KeystrokesPredicted = predicted,
                WordsTyped = words,
                SpellingCorrections = corrections,
            };
        }
    }
}
