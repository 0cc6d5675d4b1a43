/*
 * Turns a bound list into true only when it is non-null and holds at least one item; null gives
 * false.
 */
using System;
using System.Collections;
using System.Globalization;
using MvvmCross.Converters;

namespace MideNex
{
    public class HasElementsConverter : MvxValueConverter<IList, bool>
    {
        protected override bool Convert(IList value, Type targetType, object parameter, CultureInfo culture)
        {
            return value != null && value.Count > 0;
        }
    }
}
