// Stands in for the MvvmCross Visibility plugin: converters to MvxVisibility, handed to the platform's
// IMvxNativeVisibility when one is registered.
using System;
using System.Globalization;
using MvvmCross.Converters;
using MvvmCross.UI;

namespace MvvmCross.Plugin.Visibility
{
    public abstract class MvxBaseVisibilityValueConverter : MvxValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var visibility = Convert(value, parameter, culture);
            return Mvx.IoCProvider.TryResolve<IMvxNativeVisibility>(out var native) ? native.ToNative(visibility) : visibility;
        }

        protected abstract MvxVisibility Convert(object value, object parameter, CultureInfo culture);
    }
}
