/*
 * Returns the negation of the bound boolean, for bindings that need the opposite of a flag.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;

namespace MideNex
{
    public class InvertBooleanValueConverter : MvxValueConverter<bool, bool>
    {
        protected override bool Convert(bool value, Type targetType, object parameter, CultureInfo culture)
        {
            return !value;
        }
    }
}
