/*
 * Gets a tee's name from TeeHelper.GetNameForTee; the nullable overload returns null when there is
 * no tee.
 */
using MideNex.Shared.Enums;
using MideNex.Shared.Helpers;

namespace MideNex.Shared.Extensions
{
    public static class TeeExtensions
    {
        public static string Name(this Tee? tee)
        {
            if (tee == null)
                return null;
            else
                return tee.Value.Name();
        }
        public static string Name(this Tee tee)
        {
            return TeeHelper.GetNameForTee(tee);
        }

    }
}
