/*
 * Round lengths, each value equal to its number of holes: 9 or 18.
 */
namespace MideNex.GolfGo.Domain.Entitites.Enums
{
    public enum Holes
    {
        NineHoles = 9,
        EighteenHoles = 18
    }
}
