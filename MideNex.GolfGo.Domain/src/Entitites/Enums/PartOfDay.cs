/*
 * Parts of a day, valued 1, 2 and 4, each a separate bit.
 */
namespace MideNex.GolfGo.Domain.Entitites.Enums
{
    public enum PartOfDay
    {
        Morning = 1,
        Afternoon = 2,
        Full = 4
    }
}
