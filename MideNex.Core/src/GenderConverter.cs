/*
 * One-way converter that turns a bound Gender value into its display name from GenderHelper;
 * ConvertBack throws, so a two-way binding fails on write.
 */
using System;
using System.Globalization;
using MideNex.Shared.Enums;
using MideNex.Shared.Helpers;
using MvvmCross.Converters;
using MvvmCross.Plugin.Visibility;

namespace MideNex
{
    public class GenderConverter : IMvxValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value throws on this unboxing cast.
            return GenderHelper.GetNameForGender((Gender)value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
