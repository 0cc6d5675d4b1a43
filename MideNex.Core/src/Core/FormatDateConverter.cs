/*
 * Formats a bound DateTime as a string, using the binding parameter as the format.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;

namespace MideNex.Core
{
    public class FormatDateConverter : IMvxValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Value must be a boxed DateTime and parameter a string, or the casts throw. The
            // culture argument is ignored, so formatting follows the current thread culture. A
            // null parameter falls back to the general "G" format.
            return ((DateTime)value).ToString((string)parameter);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
