/*
 * Image size variants are numbered implicitly, so Desktop is 0 and the default.
 */
namespace MideNex.Shared.Enums.Scores
{
    public enum ImageSize
    {
        Desktop,
        Mobile,
        Default
    }
}
