using Syrira.Infra.CommonExtensions;
using Syrira.Infra.CommonUtilities;
using System;
using System.Collections.Generic;
using System.IO;

namespace Syrira.Applications.ControlCenter3.Core.Managers.Notifications
{
    /// <summary>
    /// Keeps, per kind of notification, whether the user allows it and when it was last shown,
    /// in a JSON file of the notifications folder.
    /// </summary>
    public class Notifications_IO_Manager
    {
        public static volatile Notifications_IO_Manager Instance = new Notifications_IO_Manager();

        private readonly object entriesLock = new object();
        /// <summary>
        /// The entries are loaded on first use and then kept in memory. They are touched only under
        /// entriesLock.
        /// </summary>
        private Dictionary<NotificationName, NotificationEntry> entries;

        private Notifications_IO_Manager()
        {
        }

        private class NotificationEntry
        {
            /// <summary>
            /// A kind that was never stored counts as enabled.
            /// </summary>
            public bool IsEnabled { get; set; } = true;
            public DateTime? LastShownUtc { get; set; }
        }

        #region Public interface

        public bool IsNotificationEnabled(NotificationName name)
        {
            lock (entriesLock)
            {
                return Entry(name).IsEnabled;
            }
        }

        public void SetNotificationEnabledStatus(NotificationName name, bool isEnabled)
        {
            lock (entriesLock)
            {
                Entry(name).IsEnabled = isEnabled;
                // Save rewrites the whole file with every entry.
                Save();
            }
        }

        public void MarkNotificationShown(NotificationName name)
        {
            lock (entriesLock)
            {
                // The time is stored in UTC so that the scheduler's 24-hour wait does not move
                // with local clock changes.
                Entry(name).LastShownUtc = DateTime.UtcNow;
                Save();
            }
        }

        /// <summary>
        /// When the kind was last shown, in UTC; null when never.
        /// </summary>
        internal DateTime? LastShownUtc(NotificationName name)
        {
            lock (entriesLock)
            {
                return Entry(name).LastShownUtc;
            }
        }

        #endregion Public interface

        #region Storage

        private static string StateFilePath()
        {
            return Path.Combine(SyriraPathExtensions.DataFolder("Notifications"), "Notifications_IO.json");
        }

        private NotificationEntry Entry(NotificationName name)
        {
            if (entries == null)
            {
                var path = StateFilePath();
                // A missing file, or one that reads as null, starts an empty set of entries.
                entries = (File.Exists(path) ? File.ReadAllText(path).JsonDeserialize<Dictionary<NotificationName, NotificationEntry>>() : null)
                    ?? new Dictionary<NotificationName, NotificationEntry>();
            }

            NotificationEntry entry;
            if (!entries.TryGetValue(name, out entry))
                entries[name] = entry = new NotificationEntry();
            return entry;
        }

        private void Save()
        {
            File.WriteAllText(StateFilePath(), entries.JsonSerialize());
        }

        #endregion Storage
    }
}
