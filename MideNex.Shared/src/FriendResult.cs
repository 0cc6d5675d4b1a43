namespace MideNex.Shared
{
    /// <summary>
    /// One friend in the member's friend list. HomeCourse and CYNELIXNumber are plain integers that
    /// default to 0.
    /// </summary>
    public class FriendResult
    {
        public int Id { get; set; }
        public string FullName { get; set; }
        public string City { get; set; }
        public string PhotoUrl { get; set; }
        public int HomeCourse { get; set; }
        public int CYNELIXNumber { get; set; }
    }
}
