namespace Syrira.Infra.CommonUtilities
{
    /// <summary>
    /// Where an invitation stands, in the order it moves on: sent, the invitee registered, the
    /// invitee activated Syrira.
    /// </summary>
    public enum SyriraInviteStatus
    {
        Pending,
        Confirmed,
        Activated
    }
}
