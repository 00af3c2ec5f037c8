using Syrira.Applications.ControlCenter3.Core.Managers.Configuration;
using Syrira.Applications.ControlCenter3.Core.Managers.InviteCenter;
using Syrira.Infra.CommonUtilities;
using System;
using System.Linq;
using Xunit;

namespace Syrira.Tests.OnlineServices
{
    /// <summary>
    /// All tests in the class share one OnlineServicesStandIn.
    /// </summary>
    public class InvitationTests : IClassFixture<OnlineServicesStandIn>
    {
        private readonly OnlineServicesStandIn mStandIn;
        /// <summary>
        /// xUnit builds a new instance for each test, so each test sends as an unused sender.
        /// </summary>
        private readonly string mSender = NewAddress();
        private string mLastStatus;

        /// <summary>
        /// Each test sends as a new user: a sync for a sender who sent nothing empties the list kept.
        /// </summary>
        public InvitationTests(OnlineServicesStandIn standIn)
        {
            mStandIn = standIn;
            OnlineServicesStandIn.UseAddress(standIn.Address);
            ConfigManager.Instance.Invites.UserEmailAddress = mSender;
            // A sync runs in the background and may end after the call returns, so the test waits
            // until nothing is counted.
            if (InviteCenterManager.Instance.HowManyInvitesSent() > 0)
                InviteStatusSyncManager.Instance.RunSyncOnDemand();
            OnlineServicesStandIn.WaitUntil(() => InviteCenterManager.Instance.HowManyInvitesSent() == 0);
        }

        private bool Send(params string[] invitees)
        {
            // The sender is passed padded and upper-cased. The kept address must still match the
            // one set in the constructor.
            return InviteCenterManager.Instance.SendInvites("Ada Lovelace", " " + mSender.ToUpperInvariant(), invitees, e => mLastStatus = e);
        }

        private static string NewAddress()
        {
            return Guid.NewGuid().ToString("N") + "@example.org";
        }

        [Fact]
        public void SentInviteIsListedAndCountedAndASecondSendToTheSameAddressIsRefused()
        {
            var invites = InviteCenterManager.Instance;
            var invitee = NewAddress();

            // The address is sent in upper case but listed under the lower-case form made by the
            // GUID.
            Assert.True(Send(invitee.ToUpperInvariant()));
            Assert.Equal(SyriraInviteStatus.Pending, invites.ListAllInviteStatus()[invitee]);
            Assert.Equal(1, invites.HowManyInvitesSent());
            // One sent leaves 7, so the limit is 8 invites.
            Assert.Equal(7, invites.HowManyInvitesLeftToSubmit());
            // A leading space does not stop the address matching.
            Assert.True(invites.IsEmailAlreadyInvited(" " + invitee));
            Assert.Equal(mSender, ConfigManager.Instance.Invites.UserEmailAddress);

            Assert.False(Send(invitee));
            Assert.Contains("already invited", mLastStatus);
            Assert.Equal(1, invites.HowManyInvitesSent());
        }

        [Fact]
        public void StatusesSyncedEarnDaysUpToTheLimitsAndNoInviteIsSentPastThem()
        {
            var invites = InviteCenterManager.Instance;
            while (invites.HowManyInvitesLeftToSubmit() > 0)
                Assert.True(Send(NewAddress()));
            // Past the limit the send is refused, and the status reports none left.
            Assert.False(Send(NewAddress()));
            Assert.Contains("0 more", mLastStatus);

            var sent = invites.ListAllInviteStatus().Keys.ToList();
            mStandIn.Post("invites/respond", new { Email = sent[0], Status = "Confirmed" });
            mStandIn.Post("invites/respond", new { Email = sent[1], Status = "Activated" });
            InviteStatusSyncManager.Instance.RunSyncOnDemand();
            OnlineServicesStandIn.WaitUntil(() => invites.ListAllInviteStatus()[sent[1]] == SyriraInviteStatus.Activated);

            // Each counted invite earns 30 days. Without already registered users only the
            // activated invite counts. With them, the confirmed one adds another 30.
            Assert.Equal(30, invites.HowMuchExtraDaysTheUserReceived(includeAlreadyRegisteredUsers: false));
            Assert.Equal(60, invites.HowMuchExtraDaysTheUserReceived());
            Assert.False(invites.HasTheUserReachedTheMaximumAmountOfDaysToEarn());

            foreach (var invitee in sent)
                mStandIn.Post("invites/respond", new { Email = invitee, Status = "Activated" });
            InviteStatusSyncManager.Instance.RunSyncOnDemand();
            OnlineServicesStandIn.WaitUntil(() => invites.ListAllInviteStatus().Values.All(e => e == SyriraInviteStatus.Activated));
            // Once every invite is activated, the total stops at MaximumDaysToEarn.
            Assert.Equal(InviteCenterManager.MaximumDaysToEarn, invites.HowMuchExtraDaysTheUserReceived());
            Assert.True(invites.HasTheUserReachedTheMaximumAmountOfDaysToEarn());
        }
    }
}
