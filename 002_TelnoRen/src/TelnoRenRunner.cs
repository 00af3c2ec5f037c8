using Syrira.Infra.CommonExtensions;
using System;
using System.Collections.Generic;

namespace TelnoRen
{
    public class TelnoRenRunner
    {
        public static void Main(string[] args)
        {
            Console.WriteLine("========================================");
            Console.WriteLine("======== TELNOREN STARTING ==========");
            Console.WriteLine("========================================");
            Console.WriteLine();
            Console.WriteLine();
            Console.WriteLine();

            RefResolve();

            int result = 0;

            List<string> lngs;
            if (args.ArgChk(out lngs))
            {
                // The exit banner shows 1 only when the arguments were accepted and at least one
                // entry was exported; it is printed, not returned as a process exit code.
                if (Run(lngs))
                {
                    result = 1;
                }
            }

            Console.WriteLine("========================================");
            Console.WriteLine("======== TELNOREN COMPLETED {0} =====".SafeFormat(result));
            Console.WriteLine("========================================");
        }

        private static void RefResolve()
        {
            // LiteDB is loaded from an embedded resource when normal assembly resolution fails, so
            // it must be registered before any code touching LiteDB types runs. Any other failed
            // load is left to fail as usual.
            AppDomain.CurrentDomain.AssemblyResolve += (sender, args) =>
            {
                if (new System.Reflection.AssemblyName(args.Name).Name != "LiteDB")
                    return null;

                using (var stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("TelnoRen.LiteDB.dll"))
                {
                    if (stream == null)
                        return null;

                    var buffer = new System.IO.MemoryStream();
                    stream.CopyTo(buffer);
                    return System.Reflection.Assembly.Load(buffer.ToArray());
                }
            };
        }

        private static bool Run(List<string> lngs)
        {
            // App slots are numbered 1 through 9 inclusive.
            int aMax = 9;
            var data = new TelnoRenData();
            Ext.TimedAsync(() =>
            {
                foreach (var lng in lngs)
                {
                    for (int aID = 1; aID <= aMax; aID++)
                    {
                        List<Syrira.Model.TextAnalysis.Sequencing.Sequence> s = null;
                        // A failed read for one slot leaves its list null and the loop moves on to
                        // the next slot and language.
                        Ext.Safe(() =>
                        {
                            // int.MaxValue as the limit keeps every entry, only ordered by
                            // frequency.
                            s = Helper._DepLDB.Instance.ATS(aID, lng, int.MaxValue);
                        });

                        List<Syrira.Model.TextAnalysis.Sequencing.Word> w = null;
                        Ext.Safe(() =>
                        {
                            w = Helper._DepLDB.Instance.ATW(aID, lng, int.MaxValue);
                        });

                        // A thread abort waits for a finally block to end, so a timeout never
                        // stops the worker halfway through a feed.
                        try { }
                        finally
                        {
                            data.Feed(lng, aID, s, w);
                        }
                    }
                }
            }, TimeSpan.FromSeconds(180));
            // After a timeout this exports whatever slots were fed before the worker was aborted,
            // so the export can be partial.
            data.Exp();

            return !data.IsEmpty();
        }
    }
}
