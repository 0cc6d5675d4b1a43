/*
 * Converts a bound value to a "res:" resource reference, cutting off everything from its last dot.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;

namespace Way.Xam.Mvx.Plugin.UIHelpers.Droid {
    public class AndroidResourceNameConverter : MvxValueConverter {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            // For example, "icon.png" has its last dot at index 4, giving "res:icon".
            var index = value.ToString().LastIndexOf(".");
            if(index!=-1) {
                return "res:" + value.ToString().Substring(0, index);
            }
            return "res:" + value.ToString();
        }
    }
}
