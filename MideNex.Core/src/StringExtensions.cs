/*
 * Capitalizes the first character of a string and leaves the rest unchanged.
 */
using System;

namespace MideNex
{
    /// <summary>
    /// String Extensions.
    /// </summary>
    public static class StringExtensions
    {

        public static string FirstToUpper(this string str)
        {
            if (str == null)
            {
                return null;
            }

            // "golf" becomes "Golf"; a one-character string is fully uppercased and an empty
            // string returns empty.
            if (str.Length > 1)
            {
                return char.ToUpper(str[0]) + str.Substring(1);
            }

            return str.ToUpper();
        }
    }
}
