/*
 * String helpers that treat whitespace-only text as empty and parse text into enum values,
 * forgiving case, hyphens and spaces.
 */
using System;

namespace MideNex.Common.Extensions
{
    public static class StringExtensions
    {
        public static bool IsNullOrEmpty(this string self)
        {
            // Whitespace-only strings such as "  " also count as empty.
            return string.IsNullOrEmpty(self) || string.IsNullOrWhiteSpace(self);
        }

        public static bool IsNotNull(this string self)
        {
            return !self.IsNullOrEmpty();
        }

        public static T ToEnum<T>(this string val)
        {
            // Blank input gives default(T), e.g. Development for AppEnvironment.
            return val.IsNullOrEmpty() ? default : (T)val.ToEnum(typeof(T));
        }

        public static object ToEnum(this string val, Type targetType)
        {
            if (val.IsNullOrEmpty())
            {
                return null;
            }

            // A nullable enum target is parsed as its underlying enum type.
            var nullableType = Nullable.GetUnderlyingType(targetType);
            if (nullableType != null)
            {
                targetType = nullableType;
            }

            // "pro-duction" becomes "production", which case-insensitive parsing maps to
            // Production; unknown names throw.
            var cleanValue = val
                .Replace("-", "")
                .Replace(" ", "");
            return Enum.Parse(targetType, cleanValue, true);
        }
    }
}
