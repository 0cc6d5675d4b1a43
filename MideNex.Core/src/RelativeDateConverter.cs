/*
 * Shows a date as relative text from RelativeDate.GetRelativeDate; wrapping it in string.Format
 * turns a null result into an empty string.
 */
using System;
using System.Globalization;
using MideNex.Shared;
using MvvmCross.Converters;

namespace MideNex
{
    public class RelativeDateConverter : MvxValueConverter<DateTime, string>
    {
        protected override string Convert(DateTime value, Type targetType, object parameter, CultureInfo culture)
        {
            return string.Format("{0}", RelativeDate.GetRelativeDate(value, false));
        }
    }
}
