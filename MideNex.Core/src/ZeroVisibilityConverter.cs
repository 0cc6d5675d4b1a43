/*
 * Collapses the element when the value's text parses to 0 or does not parse as an integer, such as
 * "abc" or 2.5; any other integer shows it.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;
using MvvmCross.Plugin.Visibility;
using MvvmCross.UI;

namespace MideNex
{
    public class ZeroVisibilityConverter : MvxBaseVisibilityValueConverter
    {
        protected override MvxVisibility Convert(object value, object parameter, CultureInfo culture)
        {
            int.TryParse(value.ToString(), out int num);

            if (num == 0 || num == int.MinValue)
            {
                return MvxVisibility.Collapsed;
            }

            return MvxVisibility.Visible;
        }
    }
}
