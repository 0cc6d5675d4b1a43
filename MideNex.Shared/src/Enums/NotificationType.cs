/*
 * Gives each notification kind a fixed number from 0 to 18, each used once, so stored or sent
 * values keep their meaning only while these explicit numbers stay unchanged.
 */
namespace MideNex.Shared.Enums
{
    /// <summary>
    /// ScoreCardRejected is 2 and ScoreCardApproved is 3, despite the declaration order.
    /// </summary>
    public enum NotificationType
    {
        /// <summary>
        /// Being 0, this is also the value of any unset field of this type.
        /// </summary>
        OpenNotifications = 0,
        ValidateScoreCard = 1,
        ScoreCardApproved = 3,
        ScoreCardRejected = 2,
        FriendRequest = 4,
        FriendRequestAccepted = 5,
        TextMessage = 6,
        TimelineLike = 7,
        Award = 8,
        TimelineItem = 9,
        NewClubInvite = 10,
        ClubInviteAccepted = 11,
        InviteRequestic = 12,
        ClubRequestAccepted = 13,
        InviteAccepted = 14,
        TeamInvite = 15,
        TameRequest = 16,
        ChangePasswordAccepted = 17,
        ChangeEmailAccepted = 18,
    }
}
