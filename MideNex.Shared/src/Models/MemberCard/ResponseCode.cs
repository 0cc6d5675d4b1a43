namespace MideNex.Shared.Models.MemberCard
{
    /// <summary>
    /// Error codes of the member card call for a member whose pass cannot be given.
    /// </summary>
    public static class ResponseCode
    {
        /// <summary>
        /// The federation does not know the member (yet): the pass is coming soon.
        /// </summary>
        public const int BondPersonNotFound = 1002;

        /// <summary>
        /// The federation knows the member but the pass cannot be shown.
        /// </summary>
        public const int BondPersonNotValid = 1003;
    }
}
