/*
 * Friendship states are numbered 1 to 3, so 0 names none of them.
 */
namespace MideNex.Shared
{
    public enum FriendStatus
    {
        Friends = 1,
        FriendRequestPending = 2,
        NotFriends = 3
    }
}
