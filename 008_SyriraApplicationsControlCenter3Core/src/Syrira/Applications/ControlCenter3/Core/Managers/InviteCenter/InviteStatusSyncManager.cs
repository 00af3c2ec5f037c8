using Syrira.Applications.ControlCenter3.Core.Managers.Configuration;
using Syrira.Applications.ControlCenter3.Core.Managers.OnlineServices;
using Syrira.Infra.CommonUtilities;
using System;
using System.Collections.Generic;
using System.Threading;

namespace Syrira.Applications.ControlCenter3.Core.Managers.InviteCenter
{
    /// <summary>
    /// Brings the statuses of the user's invitations from the invitation service: hourly after
    /// Start, and when asked.
    /// </summary>
    public class InviteStatusSyncManager
    {
        public static volatile InviteStatusSyncManager Instance = new InviteStatusSyncManager();

        private static readonly TimeSpan SyncInterval = TimeSpan.FromHours(1);
        private readonly object mSyncLock = new object();
        private Timer mTimer;

        private InviteStatusSyncManager()
        {
        }

        public void Start()
        {
            lock (mSyncLock)
            {
                if (mTimer == null)
                    mTimer = new Timer(_ => Sync(), null, TimeSpan.Zero, SyncInterval);
            }
        }

        public void RunSyncOnDemand()
        {
            ThreadPool.QueueUserWorkItem(_ => Sync());
        }

        /// <summary>
        /// Nothing to ask before the user sent an invitation, since the sender's address names them;
        /// when the service can't be reached the kept statuses stay.
        /// </summary>
        internal bool Sync()
        {
            var senderEmail = ConfigManager.Instance.Invites.UserEmailAddress;
            if (string.IsNullOrWhiteSpace(senderEmail))
                return false;

            InviteStatusAnswer answer;
            string error;
            if (!SyriraOnlineServicesClient.TryPost("invites/status", new { SenderEmail = senderEmail }, out answer, out error) || answer.Invites == null)
                return false;
            InviteCenterManager.Instance.ReplaceStatuses(answer.Invites);
            return true;
        }

        private class InviteStatusAnswer
        {
            public Dictionary<string, SyriraInviteStatus> Invites { get; set; }
        }
    }
}
