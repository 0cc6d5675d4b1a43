/*
 * Hides a bound element when its value is null, is not a list or is an empty list, and shows it
 * otherwise.
 */
using System;
using System.Collections;
using System.Globalization;
using MvvmCross.Converters;
using MvvmCross.Plugin.Visibility;
using MvvmCross.UI;

namespace MideNex
{
    public class EmptyListVisibilityConverter : MvxBaseVisibilityValueConverter
    {
        protected override MvxVisibility Convert(object value, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return MvxVisibility.Collapsed;
            }

            // Values that are only IEnumerable, such as a HashSet, fail this cast and collapse
            // just as null does.
            var list = value as IList;

            if (list == null || list.Count == 0)
            {
                return MvxVisibility.Collapsed;
            }

            return MvxVisibility.Visible;
        }
    }
}
