/*
 * True when the string has a visible character; null, empty and whitespace-only strings such as "
 * " give false.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;

namespace MideNex
{
    public class HasValueConverter : MvxValueConverter<string, bool>
    {
        protected override bool Convert(string value, Type targetType, object parameter, CultureInfo culture)
        {
            return !string.IsNullOrWhiteSpace(value);
        }
    }
}
