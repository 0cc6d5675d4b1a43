namespace MideNex.Shared
{
    /// <summary>
    /// One friend-search hit; Status says whether the person is a friend, has a pending request, or
    /// neither.
    /// </summary>
    public class FriendSearchResult
    {
        public int Id { get; set; }
        public string FullName { get; set; }
        public string City { get; set; }
        public string PhotoUrl { get; set; }
        public int HomeCourse { get; set; }
        public FriendStatus Status { get; set; }
    }
}
