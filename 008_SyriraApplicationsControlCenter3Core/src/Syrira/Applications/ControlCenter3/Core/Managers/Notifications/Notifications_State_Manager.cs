using Syrira.Infra.CommonExtensions;
using Syrira.Infra.CommonUtilities;
using System;
using System.IO;

namespace Syrira.Applications.ControlCenter3.Core.Managers.Notifications
{
    /// <summary>
    /// A rank in the organisation that got better: what the rank-promotion notification shows.
    /// </summary>
    public class L4B_RankPromotion_State
    {
        public int CurrentRank { get; set; }
        public int PreviousRank { get; set; }
        public DateTime ReportedUtc { get; set; }
    }

    /// <summary>
    /// How many categories shared in the organisation the user has not seen yet.
    /// </summary>
    public class L4B_NewSharedCategories_State
    {
        public int LastUnseenCategoriesCount { get; set; }
        public DateTime ReportedUtc { get; set; }
    }

    /// <summary>
    /// Keeps the data the award and feature notifications show, as the managers that fetch it
    /// report it, in a JSON file of the notifications folder so it outlives a restart.
    /// </summary>
    public class Notifications_State_Manager
    {
        public static volatile Notifications_State_Manager Instance = new Notifications_State_Manager();

        /// <summary>
        /// Only a promotion to this rank or better is worth the top-10 award.
        /// </summary>
        public const int HighestRankThatEarnsAPromotion = 10;

        private readonly object stateLock = new object();
        private StoredState state;

        private Notifications_State_Manager()
        {
        }

        private class StoredState
        {
            public int? LastKnownRank { get; set; }
            public L4B_RankPromotion_State RankPromotion { get; set; }
            public L4B_NewSharedCategories_State NewSharedCategories { get; set; }
        }

        #region What the notifications read

        /// <summary>
        /// The last promotion into the top ranks, or null when the rank never got better there.
        /// </summary>
        public L4B_RankPromotion_State Get_L4B_RankPromotion_State()
        {
            lock (stateLock)
            {
                return State().RankPromotion;
            }
        }

        /// <summary>
        /// The last count of unseen shared categories, or null when none was ever reported.
        /// </summary>
        public L4B_NewSharedCategories_State Get_L4B_NewSharedCategories_State()
        {
            lock (stateLock)
            {
                return State().NewSharedCategories;
            }
        }

        #endregion What the notifications read

        #region What the statistics and category managers report

        /// <summary>
        /// Records the user's rank in the organisation (1 is best); a move up into the top ranks
        /// becomes a promotion.
        /// </summary>
        public void ReportOrganisationRank(int rank)
        {
            lock (stateLock)
            {
                var stored = State();
                if (stored.LastKnownRank.HasValue && rank < stored.LastKnownRank.Value && rank <= HighestRankThatEarnsAPromotion)
                {
                    stored.RankPromotion = new L4B_RankPromotion_State() { CurrentRank = rank, PreviousRank = stored.LastKnownRank.Value, ReportedUtc = DateTime.UtcNow };
                }
                stored.LastKnownRank = rank;
                Save();
            }
        }

        /// <summary>
        /// Records how many shared categories the user has not seen yet; a new count is reported anew.
        /// </summary>
        public void ReportUnseenSharedCategories(int count)
        {
            lock (stateLock)
            {
                var stored = State();
                if (stored.NewSharedCategories == null || stored.NewSharedCategories.LastUnseenCategoriesCount != count)
                {
                    stored.NewSharedCategories = new L4B_NewSharedCategories_State() { LastUnseenCategoriesCount = count, ReportedUtc = DateTime.UtcNow };
                    Save();
                }
            }
        }

        #endregion What the statistics and category managers report

        #region Storage

        private static string StateFilePath()
        {
            return Path.Combine(SyriraPathExtensions.DataFolder("Notifications"), "Notifications_State.json");
        }

        private StoredState State()
        {
            if (state == null)
            {
                var path = StateFilePath();
                state = (File.Exists(path) ? File.ReadAllText(path).JsonDeserialize<StoredState>() : null) ?? new StoredState();
            }
            return state;
        }

        private void Save()
        {
            File.WriteAllText(StateFilePath(), state.JsonSerialize());
        }

        #endregion Storage
    }
}
