using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SyriraOnlineServices
{
    /// <summary>
    /// Stands in for the invitation service: it keeps every invitation it is sent, with its sender
    /// and status, refuses an address that was already invited, and lets the invitee's side move an
    /// invitation to Confirmed (registered) or Activated.
    /// </summary>
    public class InvitationService
    {
        private class Invitation
        {
            public string SenderEmail;
            public string Status = "Pending";
        }

        private static readonly string[] KnownStatuses = { "Pending", "Confirmed", "Activated" };
        private readonly Dictionary<string, Invitation> mInvitationsByInvitee = new Dictionary<string, Invitation>();

        public JObject Send(JObject request)
        {
            var sender = Normalize((string)request["SenderEmail"]);
            if (sender.Length == 0 || string.IsNullOrWhiteSpace((string)request["SenderFullName"]))
                throw new ArgumentException("The sender's name and address are required.");

            var accepted = new JArray();
            var refused = new JObject();
            lock (mInvitationsByInvitee)
            {
                foreach (var invitee in request["Invitees"].Select(e => Normalize((string)e)))
                {
                    if (invitee.Length == 0 || invitee == sender)
                        refused[invitee] = "An invitation can't be sent to this address.";
                    else if (mInvitationsByInvitee.ContainsKey(invitee))
                        refused[invitee] = invitee + " was already invited.";
                    else
                    {
                        mInvitationsByInvitee[invitee] = new Invitation { SenderEmail = sender };
                        accepted.Add(invitee);
                    }
                }
            }
            return new JObject { ["Accepted"] = accepted, ["Refused"] = refused };
        }

        public JObject Status(JObject request)
        {
            var sender = Normalize((string)request["SenderEmail"]);
            var invites = new JObject();
            lock (mInvitationsByInvitee)
            {
                foreach (var entry in mInvitationsByInvitee.Where(e => e.Value.SenderEmail == sender))
                    invites[entry.Key] = entry.Value.Status;
            }
            return new JObject { ["Invites"] = invites };
        }

        public JObject Respond(JObject request, out int status)
        {
            var invitee = Normalize((string)request["Email"]);
            var newStatus = (string)request["Status"];
            status = 200;
            lock (mInvitationsByInvitee)
            {
                Invitation invitation;
                if (!KnownStatuses.Contains(newStatus) || !mInvitationsByInvitee.TryGetValue(invitee, out invitation))
                {
                    status = 404;
                    return new JObject { ["Error"] = "No invitation of " + invitee + " to move to " + newStatus };
                }
                invitation.Status = newStatus;
            }
            return new JObject { ["Email"] = invitee, ["Status"] = newStatus };
        }

        private static string Normalize(string email)
        {
            return (email ?? string.Empty).Trim().ToLowerInvariant();
        }
    }
}
