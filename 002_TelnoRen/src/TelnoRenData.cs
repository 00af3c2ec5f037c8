using Syrira.Infra.CommonExtensions;
using Syrira.Infra.CommonUtilities;
using Syrira.Model.TextAnalysis.Sequencing;
using System;
using System.Collections.Generic;

namespace TelnoRen
{
    public class TelnoRenData
    {
        /// <summary>
        /// Keyed by language, then by app slot number; each pair holds the ranked phrase and word
        /// entries for that slot.
        /// </summary>
        public Dictionary<string, Dictionary<int, Tuple<List<Sequence>, List<Word>>>> Entries = new Dictionary<string, Dictionary<int, Tuple<List<Sequence>, List<Word>>>>();

        public bool IsEmpty()
        {
            if (Entries.IsNullOrEmpty())
            {
                return true;
            }
            return false;
        }

        internal void Feed(string lng, int aid, List<Sequence> s, List<Word> w)
        {
            // A slot with nothing in either list is not stored, so an empty export means no
            // language had any entry at all.
            if (s.IsNullOrEmpty() && w.IsNullOrEmpty())
            {
                return;
            }
            var tuple = new Tuple<List<Sequence>, List<Word>>(s, w);
            if (!Entries.ContainsKey(lng))
            {
                Entries.Add(lng, new Dictionary<int, Tuple<List<Sequence>, List<Word>>>());
            }
            // The first entry fed for a language and slot is kept; a later feed for the same pair
            // is ignored.
            if (!Entries[lng].ContainsKey(aid))
            {
                Entries[lng].Add(aid, tuple);
            }
        }

        internal void Exp()
        {
            if (IsEmpty())
            {
                return;
            }
            // Nothing is written when there are no entries, so any existing export file at this
            // path stays as it was.
            var path = SyriraPathExtensions.SyriraLinkDBExportFullFilePath();
            JsonCacheExtensions.JsonEncryptToFile(this, path, "EXPORT_PASSWORD_PLACEHOLDER");
        }
    }
}
