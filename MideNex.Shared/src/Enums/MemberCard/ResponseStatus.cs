/*
 * Outcome of a member card request, with NoResponse as 0, the default.
 */
namespace MideNex.Shared.Enums.MemberCard
{
    public enum ResponseStatus
    {
        NoResponse = 0,
        Ok = 1,
        Error = 2,
        NoCards = 3
    }
}
