/*
 * Hides an element when the bound decimal is negative; zero, positive, null and unconvertible
 * values all leave it visible.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;
using MvvmCross.Plugin.Visibility;
using MvvmCross.UI;

namespace MideNex
{
    public class NegativeDecimalVisibilityConverter : MvxBaseVisibilityValueConverter
    {
        protected override MvxVisibility Convert(object value, object parameter, CultureInfo culture)
        {
            try
            {
                if (value != null)
                {
                    // Unboxing needs an exact decimal. A boxed int or double throws
                    // InvalidCastException, which is logged below before the method falls back to
                    // Visible.
                    return ((decimal)value) < 0 ? MvxVisibility.Collapsed : MvxVisibility.Visible;
                }
            }
            catch(Exception ex)
            {
                MvvmCross.Base.MvxSingleton<MvvmCross.IoC.IMvxIoCProvider>.Instance.Resolve<MideNex.Shared.Interfaces.ILogger>().Error(ex, "failed to convert decimal for visibility");
            }
            
            return MvxVisibility.Visible;
        }
    }
}
