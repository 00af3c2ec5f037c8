namespace Syrira.Data.ConfigurationDB
{
    /// <summary>
    /// The invitations section of the shared configuration: who sends the invitations.
    /// </summary>
    public class V2_Configuration_Invites
    {
        public bool InviteCode_IsActivatedByTheUser { get; set; }
        public string UserFullName { get; set; }
        public string UserEmailAddress { get; set; }
    }
}
