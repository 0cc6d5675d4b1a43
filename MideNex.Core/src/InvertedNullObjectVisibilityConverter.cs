/*
 * Shows the bound element only while its value is null, and collapses it as soon as any object,
 * even an empty string, is bound.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;
using MvvmCross.Plugin.Visibility;
using MvvmCross.UI;

namespace MideNex
{
    public class InvertedNullObjectVisibilityConverter : MvxBaseVisibilityValueConverter
    {
        protected override MvxVisibility Convert(object value, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                return MvxVisibility.Collapsed;
            }

            return MvxVisibility.Visible;
        }
    }
}
