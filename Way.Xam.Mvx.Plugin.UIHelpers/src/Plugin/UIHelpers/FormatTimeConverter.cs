/*
 * Formats a TimeSpan for display, using the binding parameter as the format string and defaulting
 * to hours and minutes.
 */
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace Way.Xam.Mvx.Plugin.UIHelpers
{
    public class FormatTimeConverter : MvxValueConverter<TimeSpan, string>
    {
        protected override string Convert(TimeSpan value, Type targetType, object parameter, CultureInfo culture)
        {
            if (parameter == null || string.IsNullOrWhiteSpace(parameter.ToString()))
            {
                // The colon is escaped because TimeSpan custom formats reject unescaped literals;
                // 1:05:30 becomes "01:05", and days are dropped.
                parameter = "hh\\:mm";
            }

            return value.ToString(parameter.ToString(), culture);
        }
    }
}
