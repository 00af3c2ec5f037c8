using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace SyriraOnlineServices
{
    /// <summary>
    /// Stands in for the organisation statistics service: it keeps the statistics each user of an
    /// organisation sends, and answers each sync with the organisation's size, the sender's rank
    /// (by time gained) with the ranks above it, the organisation's monthly totals and the names of
    /// the categories the sender's colleagues share.
    /// </summary>
    public class OrganizationService
    {
        private class UserStatistics
        {
            public string UserId;
            public double TimeGainedInSeconds;
            public long KeystrokesPredicted;
            public Dictionary<DateTime, int> MonthlyStatistics = new Dictionary<DateTime, int>();
            public List<string> SharedCategories;
            public DateTime LastSync;
        }

        private readonly Dictionary<string, Dictionary<string, UserStatistics>> mUsersByOrganization = new Dictionary<string, Dictionary<string, UserStatistics>>();

        public JObject Sync(JObject request)
        {
            var userId = (string)request["UserId"];
            if (string.IsNullOrWhiteSpace(userId))
                throw new ArgumentException("The user is required.");

            var user = new UserStatistics
            {
                UserId = userId,
                TimeGainedInSeconds = (double?)request["TimeGainedInSeconds"] ?? 0,
                KeystrokesPredicted = (long?)request["KeystrokesPredicted"] ?? 0,
                SharedCategories = (request["SharedCategories"] ?? new JArray()).Select(e => (string)e).ToList(),
                LastSync = DateTime.Now
            };
            foreach (var month in (request["MonthlyStatistics"] as JObject ?? new JObject()).Properties())
            {
                var date = DateTime.Parse(month.Name, CultureInfo.InvariantCulture);
                user.MonthlyStatistics[new DateTime(date.Year, date.Month, 1)] = (int)month.Value;
            }

            lock (mUsersByOrganization)
            {
                var organizationName = ((string)request["Organization"] ?? string.Empty).Trim().ToLowerInvariant();
                Dictionary<string, UserStatistics> users;
                if (!mUsersByOrganization.TryGetValue(organizationName, out users))
                    mUsersByOrganization[organizationName] = users = new Dictionary<string, UserStatistics>();
                users[userId] = user;
                return Answer(users.Values.ToList(), user);
            }
        }

        private static JObject Answer(List<UserStatistics> users, UserStatistics sender)
        {
            var ranked = users.OrderByDescending(e => e.TimeGainedInSeconds).ThenByDescending(e => e.KeystrokesPredicted).ToList();
            var myIndex = ranked.IndexOf(sender);

            var organizationMonthly = new JObject();
            foreach (var month in users.SelectMany(e => e.MonthlyStatistics).GroupBy(e => e.Key).OrderBy(e => e.Key))
                organizationMonthly[month.Key.ToString("s", CultureInfo.InvariantCulture)] = month.Sum(e => e.Value);

            return new JObject
            {
                ["NetworkData"] = new JObject
                {
                    // A user is active while the last statistics sent are at most 30 days old.
                    ["ActiveUsers_Count"] = users.Count(e => (DateTime.Now - e.LastSync).TotalDays <= 30),
                    ["ActivatedDevices"] = users.Count
                },
                ["RankingData"] = new JObject
                {
                    ["MyRank"] = Entry(ranked, myIndex),
                    ["NextRank"] = myIndex > 0 ? Entry(ranked, myIndex - 1) : null,
                    ["TopRank"] = myIndex > 0 ? Entry(ranked, 0) : null
                },
                ["OrganizationMonthlyStatistics"] = organizationMonthly,
                ["OrganizationSharedCategories"] = new JArray(users.Where(e => e != sender).SelectMany(e => e.SharedCategories).Distinct().OrderBy(e => e))
            };
        }

        private static JObject Entry(List<UserStatistics> ranked, int index)
        {
            var user = ranked[index];
            var monthly = new JObject();
            foreach (var month in user.MonthlyStatistics.OrderBy(e => e.Key))
                monthly[month.Key.ToString("s", CultureInfo.InvariantCulture)] = month.Value;

            return new JObject
            {
                ["Rank"] = index + 1,
                ["TimeGainedInSeconds"] = user.TimeGainedInSeconds,
                ["KeystrokesPredicted"] = user.KeystrokesPredicted,
                ["MonthlyStatistics"] = monthly
            };
        }
    }
}
