/*
 * Reverses EmptyListVisibilityConverter: the element shows when the value is null, is not a list
 * or is an empty list, and hides when the list has items.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;
using MvvmCross.Plugin.Visibility;
using MvvmCross.UI;

namespace MideNex
{
    public class InvertedEmptyListVisibilityConverter : EmptyListVisibilityConverter
    {
        protected override MvxVisibility Convert(object value, object parameter, CultureInfo culture)
        {
            if (base.Convert(value, parameter, culture) == MvxVisibility.Collapsed)
            {
                return MvxVisibility.Visible;
            }

            return MvxVisibility.Collapsed;
        }
    }
}
