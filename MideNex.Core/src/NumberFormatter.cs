/*
 * Formats numbers for display in the Dutch culture, with explicit separator overrides.
 */
using System.Globalization;
namespace MideNex
{
    public class NumberFormatter
    {
        public static string Format(int value)
        {
            // A new CultureInfo gives a writable NumberFormat, so the override stays local to this
            // call; 1234567 becomes "1.234.567".
            var numberFormat = new CultureInfo("nl-NL").NumberFormat;
            numberFormat.NumberGroupSeparator = ".";
            return value.ToString("N0", numberFormat);
        }

        public static string FormatDecimal(decimal value)
        {
            var numberFormat = new CultureInfo("nl-NL").NumberFormat;
            numberFormat.NumberDecimalSeparator = ".";
            return value.ToString("N1", numberFormat);
        }
    }
}
