/*
 * Image format kinds are numbered implicitly 0 to 3, so Svg is the default.
 */
namespace MideNex.Shared.Enums.Scores
{
    public enum ImageType
    {
        Svg,
        Png,
        Jpg,
        Enhanced
    }
}
