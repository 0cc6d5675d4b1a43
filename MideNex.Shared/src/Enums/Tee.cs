/*
 * Tee values are numbered implicitly 0 to 6, so White is the default.
 */
namespace MideNex.Shared.Enums
{
    public enum Tee
    {
        White,
        Yellow,
        Blue,
        Red,
        Orange,
        OnBaan,
        GeenTee,
    }
}
