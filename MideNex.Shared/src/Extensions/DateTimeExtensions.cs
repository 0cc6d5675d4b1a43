/*
 * Converts UTC times to local time, with a nullable overload that passes null through unchanged.
 */
using System;

namespace MideNex.Shared.Extensions
{
    public static class DateTimeExtensions
    {
        public static DateTime? UtcToLocal(this DateTime? dateTime)
        {
            if (!dateTime.HasValue)
                return null;
            else
                return dateTime.Value.UtcToLocal();
        }

        public static DateTime UtcToLocal(this DateTime dateTime)
        {
            if (dateTime.Kind == DateTimeKind.Local)
                return dateTime;
            
            // A value of Unspecified kind is treated as UTC before conversion, while a Local value
            // is returned unchanged by the check above.
            return (DateTime.SpecifyKind(dateTime, DateTimeKind.Utc)).ToLocalTime();
        }
    }
}
