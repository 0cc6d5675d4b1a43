/*
 * Formats a DateTime for display, using the binding parameter as the format string and the binding
 * culture.
 */
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace Way.Xam.Mvx.Plugin.UIHelpers
{
    public class FormatDateConverter : MvxValueConverter<DateTime, string>
    {
        protected override string Convert(DateTime value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null parameter falls back to the general date-time format.
            return value.ToString((string)parameter, culture);
        }
    }
}
