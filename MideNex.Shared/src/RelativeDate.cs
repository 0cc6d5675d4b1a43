/*
 * Turns a timestamp into a short Dutch phrase describing how long ago it was, checking the elapsed
 * time against rising thresholds. Old times can instead show as a full date.
 */
using System;
using System.Globalization;
using Fenmenix.Plugin.Helpers;

namespace MideNex.Shared
{
    public class RelativeDate
    {
        public static string GetRelativeDate(DateTime dateTime, bool showMonthAsDate = false)
        {
            // DateTime.MinValue means no date and yields an empty string.
            if (dateTime == DateTime.MinValue)
                return string.Empty;

            var now = DateTime.UtcNow;
            // Both sides are compared in UTC, and ToUniversalTime treats an Unspecified kind as
            // local. A future time is clamped to 0 seconds and reads as "zojuist".
            var ts = new TimeSpan(now.Ticks - dateTime.ToUniversalTime().Ticks);
            double sec = Math.Max(0, ts.TotalSeconds);

            if (sec < 60)
                return "zojuist";

            if (sec < (60 * 2))
                return "één minuut geleden";

            // Below 45 minutes ts.Minutes equals the total, so 600 s gives "10 minuten geleden".
            if (sec < (60 * 45))
                return ts.Minutes + " minuten geleden";

            if (sec < (90 * 60))
                return "één uur geleden";

            if (sec < (24 * 60 * 60))
                return ts.Hours + " uur geleden";

            if (sec < (48 * 60 * 60))
                return "gisteren";

            if (sec < (28 * 24 * 60 * 60))
                return $"{ts.Days} dagen geleden";
            else
            {
                if (!showMonthAsDate)
                {
                    if (sec < (360 * 24 * 60 * 60))
                    {
                        // Months are whole 30-day blocks: 100 days gives 3, while 28 to 59 days
                        // give 0 or 1 and read as one month.
                        int months = System.Convert.ToInt32(Math.Floor((double)ts.Days / 30));
                        if (months > 1)
                            return months + " maanden geleden";
                        else
                            return "één maand geleden";
                    }
                    else
                    {
                        // Years are whole 365-day blocks, so 360 to 729 days reads as one year.
                        int years = System.Convert.ToInt32(Math.Floor((double)ts.Days / 365));
                        if (years > 1)
                            return years + " jaar geleden";
                        else
                            return "één jaar geleden";
                    }
                }
            }

            // Reached only when showMonthAsDate is set and at least 28 days have passed.
            return dateTime.ToString("dd MMMM yyyy", new CultureInfo("nl-NL"));
        }
    }
}
