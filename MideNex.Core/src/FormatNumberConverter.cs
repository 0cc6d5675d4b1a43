/*
 * One-way binding converter that shows an integer with dot group separators through
 * NumberFormatter.
 */
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace  MideNex
{
    public class FormatNumberConverter : IMvxValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a boxed int; a null value makes this unboxing cast throw.
            return NumberFormatter.Format((int)value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
