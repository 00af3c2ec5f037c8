using Syrira.Infra.CommonExtensions;
using Syrira.Infra.CommonUtilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace TelnoRen
{
    public static class Ext
    {
        /// <summary>
        /// Exactly two arguments are accepted: the activation value, then a comma-separated
        /// language list.
        /// </summary>
        public static bool ArgChk(this string[] args, out List<string> languages)
        {
            languages = null;

            if (args.IsNullOrEmpty())
                return false;

            if (args.Length != 2)
                return false;

            if (args[0] != SyriraConstants.EpActivation())
                return false;

            // Split always yields at least one element, so a trailing comma or empty list gives an
            // empty language name rather than failing this check.
            languages = args[1].Split(',').ToList();

            if (languages.IsNullOrEmpty())
                return false;

            return true;
        }

        /// <summary>
        /// Every exception is swallowed; callers only see false.
        /// </summary>
        public static bool Safe(Action action)
        {
            try
            {
                action();
                return true;
            }
            catch
            {
                return false;
            }
        }

        public static void TimedAsync(Action action, TimeSpan time)
        {
            var t = new Thread(() =>
            {
                action();
            });


            t.Start();
            // Join returns after the action ends or the timeout passes, whichever comes first;
            // Abort then stops a worker still running.
            t.Join(time);
            t.Abort();

            // Waits for the aborted thread to unwind before the caller reads shared data.
            t.Join();
        }
    }
}
