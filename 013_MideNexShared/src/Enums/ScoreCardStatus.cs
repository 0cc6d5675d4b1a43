namespace MideNex.Shared.Enums
{
    /// <summary>
    /// NoReturn is 99, outside the 1–7 run of the other statuses.
    /// </summary>
    public enum ScoreCardStatus
    {
        InProgress = 1,
        Finished = 2,
        WaitingForApproval = 3,
        Approved = 4,
        RejectedByMarker = 5,
        RejectedByClub = 6,
        ApprovedWaitingForPCC = 7,
        NoReturn = 99
    }
}
