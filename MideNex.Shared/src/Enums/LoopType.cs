/*
 * Loop lengths, where NineHoles is 0 and so is the default value.
 */
namespace MideNex.Shared.Enums
{
    public enum LoopType
    {
        NineHoles = 0,
        EighteenHoles = 1
    }
}
