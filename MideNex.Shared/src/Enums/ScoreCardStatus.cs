namespace MideNex.Shared.Enums
{
    /// <summary>
    /// New is 0, a card without a status yet; NoReturn is 99, outside the 1–8 run of the other
    /// statuses.
    /// </summary>
    public enum ScoreCardStatus
    {
        New = 0,
        InProgress = 1,
        Finished = 2,
        WaitingForApproval = 3,
        Approved = 4,
        RejectedByMarker = 5,
        RejectedByClub = 6,
        ApprovedWaitingForPCC = 7,
        Registered = 8,
        NoReturn = 99
    }
}
