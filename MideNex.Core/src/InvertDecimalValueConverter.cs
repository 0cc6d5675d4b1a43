/*
 * Negates the bound decimal and formats it with one decimal place, so -2.5 is shown as "2.5".
 */
using System;
using System.Globalization;
using MvvmCross.Converters;

namespace MideNex
{
    public class InvertDecimalValueConverter : MvxValueConverter<decimal, string>
    {
        protected override string Convert(decimal value, Type targetType, object parameter, CultureInfo culture)
        {
            return NumberFormatter.FormatDecimal(-value);
        }
    }
}
