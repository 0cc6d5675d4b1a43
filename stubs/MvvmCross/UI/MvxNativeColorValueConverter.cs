// Stands in for the MvvmCross Color plugin: turns a System.Drawing.Color into the platform's colour through
// the registered IMvxNativeColor.
using System;
using System.Drawing;
using System.Globalization;
using MvvmCross.Converters;
using MvvmCross.UI;

namespace MvvmCross.Plugin.Color
{
    public class MvxNativeColorValueConverter : MvxValueConverter<System.Drawing.Color, object>
    {
        protected override object Convert(System.Drawing.Color value, Type targetType, object parameter, CultureInfo culture)
            => Mvx.IoCProvider.TryResolve<IMvxNativeColor>(out var native) ? native.ToNative(value) : value;
    }
}
