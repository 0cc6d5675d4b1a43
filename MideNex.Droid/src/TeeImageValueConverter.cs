/*
 * One-way MvvmCross converter that turns a Tee colour into an image resource name by formatting a
 * colour word into a pattern. The default pattern is "icon_tee_{0}", so Tee.Red gives
 * "icon_tee_red". A binding parameter replaces the pattern.
 */
using System;
using System.Globalization;
using MideNex.Shared.Enums;
using MideNex.Shared.Interfaces;
using MvvmCross;
using MvvmCross.Converters;

namespace MideNex.Droid
{
    public class TeeImageValueConverter : IMvxValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var defaultImage = "icon_tee_{0}";
            
            if (parameter != null)
            {
                // The parameter's text becomes the format: "tee_{0}_small" with Tee.Blue gives
                // "tee_blue_small".
                defaultImage = parameter.ToString();
            }
            
            try
            {
                // A value that is not a Tee makes the cast throw; the error is logged and an empty
                // string is returned, as for a Tee with no case.
                switch ((Tee)value)
                {
                    case Tee.Blue:
                        return string.Format(defaultImage, "blue");
                    case Tee.Orange:
                        return string.Format(defaultImage, "orange");
                    case Tee.Red:
                        return string.Format(defaultImage, "red");
                    case Tee.White:
                        return string.Format(defaultImage, "white");
                    case Tee.Yellow:
                        return string.Format(defaultImage, "yellow");
                }
            }
            catch (Exception e)
            {
                Mvx.IoCProvider.Resolve<ILogger>().Error(e, "failed to find tee image");
            }
            
            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only Convert works; binding back throws.
            throw new NotImplementedException();
        }
    }
}
