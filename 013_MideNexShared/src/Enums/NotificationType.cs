namespace MideNex.Shared.Enums
{
    /// <summary>
    /// ScoreCardRejected is 2 and ScoreCardApproved is 3, despite the declaration order.
    /// </summary>
    public enum NotificationType
    {
        ValidateScoreCard = 1,
        ScoreCardApproved = 3,
        ScoreCardRejected = 2,
        FriendRequest = 4,
        FriendRequestAccepted = 5,
        TextMessage = 6,
        TimelineLike = 7,
        Award = 8,
        TimelineItem = 9,
    }
}
