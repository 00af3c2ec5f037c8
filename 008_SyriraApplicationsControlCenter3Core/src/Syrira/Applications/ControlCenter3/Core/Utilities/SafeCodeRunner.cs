using System;

namespace Syrira.Applications.ControlCenter3.Core.Utilities
{
    public static class SafeCodeRunner
    {
        /// <summary>
        /// Runs the action and swallows what it throws, so the caller's next statements (such as
        /// lowering a flag it raised) always run.
        /// </summary>
        public static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception)
            {
            }
        }
    }
}
