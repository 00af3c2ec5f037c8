using Syrira.Infra.CommonExtensions;
using Syrira.Infra.CommonUtilities;
using Syrira.Model.TextAnalysis.Sequencing;
using LiteDB;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace TelnoRen.Helper
{
    public class _DepS : Sequence
    {
        /// <summary>
        /// Guid is the BsonId so stored rows map onto Sequence with a key of their own.
        /// </summary>
        [BsonId]
        public Guid Guid { get; set; }
    }

    public class _DepW : Word
    {
        [BsonId]
        public Guid Guid { get; set; }
    }

    internal class _DepLDB
    {
        #region Singleton

        /// <summary>
        /// Created eagerly on first use of the type; the constructor only records the path and
        /// password, the database opens lazily.
        /// </summary>
        internal static volatile _DepLDB Instance = new _DepLDB();

        private _DepLDB()
        {
            Initialize();
        }

        #endregion Singleton

        private void Initialize()
        {
            string dbPath = SyriraPathExtensions.DatabaseFullPath(SyriraDatabase.LinkDatabase);
            string password = SyriraConstants.LinkActivation();
            Wrapper = _DepLDB_Wrp.Crt(dbPath, password);
        }

        internal _DepLDB_Wrp Wrapper { get; set; }

        internal List<Sequence> ATS(int aid, string lng, int maxResultsLimit)
        {
            var cn = _DepExt.SCName(aid, lng);
            return _DepExt.TS(Wrapper, cn, maxResultsLimit);
        }

        internal List<Word> ATW(int aid, string lng, int maxResultsLimit)
        {
            var cn = _DepExt.WCName(aid, lng);
            return _DepExt.TW(Wrapper, cn, maxResultsLimit);
        }
    }

    internal static class _DepExt
    {
        private const string SPfx = "S";
        private const string WPfx = "W";
        private const string TblFx = "TRND";
        /// <summary>
        /// Collection names take the form prefix_slot_language_TRND, e.g. slot 3 and "en" give
        /// "S_3_en_TRND".
        /// </summary>
        internal static string SCName(this Int32 aid, string lng)
        {
            return Format(SPfx, aid, lng, TblFx);
        }

        internal static string WCName(this Int32 aid, string lng)
        {
            return Format(WPfx, aid, lng, TblFx);
        }

        private static string Format(string pfx, int aid, string lng, string tbl)
        {
            return "{0}_{1}_{2}_{3}".SafeFormat(pfx, aid, lng, tbl);
        }

        internal static List<Sequence> TS(this _DepLDB_Wrp w, string cn, int max)
        {
            return w.Exc((database) =>
            {
                var seqs = database.GetCollection<_DepS>(cn).FindAll().ToList();

                // Null rather than an empty list is returned for an empty collection, so Feed
                // treats it as nothing to store.
                if (seqs.IsNullOrEmpty())
                    return null;

                // Null rows are dropped before ordering, since ordering reads Frequency on each
                // item.
                seqs = seqs.Where(e => e != null).ToList();

                if (seqs.IsNullOrEmpty())
                    return null;

                if (seqs.SafeAny())
                {
                    return seqs.OrFq(max);
                }

                return null;
            });
        }

        internal static List<Word> TW(this _DepLDB_Wrp w, string cn, int max)
        {
            return w.Exc((database) =>
            {
                var wrds = database.GetCollection<_DepW>(cn).FindAll().ToList();

                if (wrds.IsNullOrEmpty())
                    return null;

                wrds = wrds.Where(e => e != null).ToList();

                if (wrds.IsNullOrEmpty())
                    return null;

                if (wrds.SafeAny())
                {
                    return wrds.OrFq(max);
                }

                return null;
            });
        }

        internal static List<Sequence> OrFq(this IEnumerable<Sequence> results, int maxResultSet)
        {
            // Highest frequency first; at most maxResultSet items are kept.
            return results.OrderByDescending(e => e.Frequency).SafeTake(maxResultSet).ToList();
        }

        internal static List<Word> OrFq(this IEnumerable<Word> results, int maxResultSet)
        {
            return results.OrderByDescending(e => e.Frequency).SafeTake(maxResultSet).ToList();
        }
    }

    internal class _DepLDB_Wrp
    {
        internal static _DepLDB_Wrp Crt(string databaseFullPath, string password)
        {
            return new _DepLDB_Wrp() { Path = databaseFullPath, PW = password };
        }

        private string Path { get; set; }
        private string PW { get; set; }

        private readonly object _lock = new object();

        private _DepLDB_Wrp()
        {
        }

        private LiteDatabase mDB { get; set; }

        internal T Exc<T>(Func<LiteDatabase, T> m)
        {
            // One lock serializes opening, use and disposal of the shared connection.
            lock (_lock)
            {
                if (mDB == null)
                {
                    try
                    {
                        // If opening fails mDB stays null; the delegate then fails and the caller
                        // gets default(T).
                        mDB = new LiteDatabase(GetCS());
                    }
                    catch (Exception)
                    {
                    }
                }

                try
                {
                    return m(mDB);
                }
                catch (Exception)
                {
                    // On any failure the connection is dropped so the next call reopens it; a
                    // failed dispose is ignored and the reference is kept.
                    try
                    {
                        if (mDB != null) { mDB.Dispose(); mDB = null; }
                    }
                    catch
                    {
                    }

                    // Any failure comes back as null for list results, the same value as an empty
                    // collection.
                    return default(T);
                }
            }
        }

        internal string GetCS()
        {
            return "filename = {0}; password = {1}; journal = true".SafeFormat(Path, PW);
        }
    }
}
