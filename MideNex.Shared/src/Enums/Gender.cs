/*
 * Gender values are numbered from 1, so the default 0 names none of them.
 */
namespace MideNex.Shared.Enums
{
    public enum Gender
    {
        Male = 1,
        Female = 2,
        Neutral = 3
    }
}
