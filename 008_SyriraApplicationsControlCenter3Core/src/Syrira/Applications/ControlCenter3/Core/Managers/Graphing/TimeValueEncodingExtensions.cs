namespace Syrira.Applications.ControlCenter3.Core.Managers.Graphing
{
    public static class TimeValueEncodingExtensions
    {
        #region Constants

        const double SecondsInAMinute = 60;
        const double SecondsInAnHour = 60 * SecondsInAMinute;
        const double SecondsInADay = 24 * SecondsInAnHour;

        #endregion Constants

        /// <summary>
        /// Seconds, minutes or hours: hours are not rolled over into days, so a year of time gained
        /// still reads in hours.
        /// </summary>
        public static EncodedTimeValue EncodeTimeValueUpToHours(this double seconds)
        {
            return Encode(seconds, TimeUnit.Hours);
        }

        /// <summary>
        /// Minutes up to days, for how long ago something happened: under a minute reads as a
        /// fraction of a minute.
        /// </summary>
        public static EncodedTimeValue EncodeTimeValueUpToDays(this double seconds)
        {
            return Encode(seconds, TimeUnit.Days, TimeUnit.Minutes);
        }

        static EncodedTimeValue Encode(double seconds, TimeUnit largestUnit, TimeUnit smallestUnit = TimeUnit.Seconds)
        {
            if (largestUnit >= TimeUnit.Days && seconds >= SecondsInADay)
                return new EncodedTimeValue { TimeValue = seconds / SecondsInADay, Unit = TimeUnit.Days };
            if (seconds >= SecondsInAnHour)
                return new EncodedTimeValue { TimeValue = seconds / SecondsInAnHour, Unit = TimeUnit.Hours };
            if (seconds >= SecondsInAMinute || smallestUnit >= TimeUnit.Minutes)
                return new EncodedTimeValue { TimeValue = seconds / SecondsInAMinute, Unit = TimeUnit.Minutes };
            return new EncodedTimeValue { TimeValue = seconds, Unit = TimeUnit.Seconds };
        }
    }
}
