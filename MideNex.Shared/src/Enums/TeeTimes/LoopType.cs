/*
 * Tee-time loop kinds, where nine holes is 1 and not 0 as in Enums.LoopType.
 */
namespace MideNex.Shared.Enums.TeeTimes
{
    public enum LoopType
    {
        Unknown = 0,
        NineHoles = 1,
        EighteenHoles = 2,
        NineOrEighteenHoles = 3
    }
}
