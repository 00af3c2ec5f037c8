using Syrira.Applications.ControlCenter3.Core.Managers.Configuration;
using Syrira.Applications.ControlCenter3.Core.Managers.InviteCenter.Utils;
using Syrira.Applications.ControlCenter3.Core.Managers.Licensing.Query;
using Syrira.Applications.ControlCenter3.Core.Managers.OnlineServices;
using Syrira.Infra.CommonExtensions;
using Syrira.Infra.CommonUtilities;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Syrira.Applications.ControlCenter3.Core.Managers.InviteCenter
{
    /// <summary>
    /// Sends the user's invitations through the invitation service and keeps their statuses (as
    /// InviteStatusSyncManager last brought them) in the data folder. Each invitee who registers or
    /// activates earns the user free days, up to the limits InviteStatusWindow shows.
    /// </summary>
    public class InviteCenterManager
    {
        public static volatile InviteCenterManager Instance = new InviteCenterManager();

        #region Members
        public const int MaximumInvitesToSend = 8;
        public const int MaximumDaysToEarn = 180;
        public const int DaysEarnedPerInvite = 30;

        private readonly object mStatusesLock = new object();
        private Dictionary<string, SyriraInviteStatus> mStatuses;

        /// <summary>
        /// When a status sync last raised the days earned, for the notification that tells it.
        /// </summary>
        public DateTime? ExtraDaysLastEarnedUtc { get; private set; }
        #endregion

        private InviteCenterManager()
        {
        }

        #region Queries
        /// <summary>
        /// Invitations earn licence days, which a perpetual licence has no use for.
        /// </summary>
        public bool IsInviteFeatureEnabled()
        {
            return !SyriraLicensingManager.Instance.IsPerpetualLicense();
        }

        public Dictionary<string, SyriraInviteStatus> ListAllInviteStatus()
        {
            lock (mStatusesLock)
                return new Dictionary<string, SyriraInviteStatus>(Statuses());
        }

        public int HowManyInvitesSent()
        {
            return ListAllInviteStatus().Count;
        }

        public int HowManyInvitesLeftToSubmit()
        {
            return Math.Max(0, MaximumInvitesToSend - HowManyInvitesSent());
        }

        public bool IsEmailAlreadyInvited(string email)
        {
            return ListAllInviteStatus().ContainsKey(email.NormalizeEmail());
        }

        /// <summary>
        /// Days are earned for each invitee who activated, and, unless told otherwise, for each one
        /// who registered (Confirmed) without activating yet.
        /// </summary>
        public int HowMuchExtraDaysTheUserReceived(bool includeAlreadyRegisteredUsers = true)
        {
            var earning = ListAllInviteStatus().Count(e => e.Value == SyriraInviteStatus.Activated
                                                           || (includeAlreadyRegisteredUsers && e.Value == SyriraInviteStatus.Confirmed));
            return Math.Min(MaximumDaysToEarn, earning * DaysEarnedPerInvite);
        }

        public bool HasTheUserReachedTheMaximumAmountOfDaysToEarn()
        {
            return HowMuchExtraDaysTheUserReceived() >= MaximumDaysToEarn;
        }
        #endregion

        #region Sending
        /// <summary>
        /// Keeps the sender's name and address, then asks the invitation service; true when every
        /// invitee was accepted. What happens is told through status.
        /// </summary>
        public bool SendInvites(string senderFullName, string senderEmail, string[] emailsToInvite, Action<string> status)
        {
            var invitees = emailsToInvite.Select(e => e.NormalizeEmail()).Distinct().ToArray();
            var left = HowManyInvitesLeftToSubmit();
            if (invitees.Length > left)
            {
                status("You can send {0} more invitations.".SafeFormat(left));
                return false;
            }

            var invites = ConfigManager.Instance.Invites;
            invites.UserFullName = senderFullName.Trim();
            invites.UserEmailAddress = senderEmail.NormalizeEmail();
            ConfigManager.Write(SyriraPathExtensions.ConfigurationFolder(), invites);

            status("Sending...");
            InviteSendAnswer answer;
            string error;
            if (!SyriraOnlineServicesClient.TryPost("invites/send", new { SenderFullName = invites.UserFullName, SenderEmail = invites.UserEmailAddress, Invitees = invitees }, out answer, out error))
            {
                status(error);
                return false;
            }

            lock (mStatusesLock)
            {
                foreach (var invitee in answer.Accepted ?? new List<string>())
                    Statuses()[invitee] = SyriraInviteStatus.Pending;
                SaveStatuses();
            }

            if (!answer.Refused.IsNullOrEmpty())
            {
                status(string.Join(" ", answer.Refused.Values));
                return false;
            }
            status("Your invitation was sent.");
            return true;
        }

        private class InviteSendAnswer
        {
            public List<string> Accepted { get; set; }
            public Dictionary<string, string> Refused { get; set; }
        }
        #endregion

        #region Statuses
        internal void ReplaceStatuses(Dictionary<string, SyriraInviteStatus> statuses)
        {
            var daysBefore = HowMuchExtraDaysTheUserReceived();
            lock (mStatusesLock)
            {
                mStatuses = statuses;
                SaveStatuses();
            }
            if (HowMuchExtraDaysTheUserReceived() > daysBefore)
                ExtraDaysLastEarnedUtc = DateTime.UtcNow;
        }

        private Dictionary<string, SyriraInviteStatus> Statuses()
        {
            if (mStatuses == null)
            {
                var path = StatusesPath();
                mStatuses = (File.Exists(path) ? File.ReadAllText(path).JsonDeserialize<Dictionary<string, SyriraInviteStatus>>() : null)
                            ?? new Dictionary<string, SyriraInviteStatus>();
            }
            return mStatuses;
        }

        private void SaveStatuses()
        {
            File.WriteAllText(StatusesPath(), mStatuses.JsonSerialize());
        }

        private static string StatusesPath()
        {
            return Path.Combine(SyriraPathExtensions.DataFolder("Invites"), "InviteStatus.json");
        }
        #endregion
    }
}
