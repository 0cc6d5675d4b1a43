/*
 * Formats a bound number by turning it into a string, parsing that as a decimal and handing it to
 * NumberFormatter.FormatDecimal.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;
namespace MideNex.iOS
{
    public class FormatDecimalConverter : IMvxValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value throws here. TryParse uses the current culture, so the accepted decimal
            // separator depends on it, and unparsable input returns an empty string.
            if(decimal.TryParse(value.ToString(), out var d))
            {
                return NumberFormatter.FormatDecimal(d);
            }
            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
