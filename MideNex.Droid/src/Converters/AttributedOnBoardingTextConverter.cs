/*
 * Converts bound text to a SpannableString, handing '*' and the text to the base
 * CreateAttributedText; SetAttributed applies a foreground colour span over a given range.
 */
using System;
using System.Globalization;
using Android.Graphics;
using Android.Text;
using Android.Text.Style;
using Drawing = System.Drawing;
using MvvmCross.Platforms.Android;
using MvvmCross.Plugin.Color.Platforms.Android;
using View = Android.Views.View;

namespace MideNex.Droid.Converters
{
    public class AttributedOnBoardingTextConverter : AttributedTextConverter
    {
        /// <summary>
        /// Set in Convert just before CreateAttributedText runs, so SetAttributed uses the colour
        /// of the current conversion.
        /// </summary>
        private Android.Graphics.Color _androidColor;

        public override void SetAttributed(SpannableString converted, int startIndex, int endIndex)
        {
            converted.SetSpan(new ForegroundColorSpan(_androidColor), startIndex, endIndex, SpanTypes.InclusiveExclusive);
        }

        protected override SpannableString Convert(string value, Type targetType, object parameter, CultureInfo culture)
        {
            if(parameter == null)
            {
                return new SpannableString(value);
            }

            // The parameter must be a System.Drawing.Color; any other type makes this cast throw
            // InvalidCastException.
            _androidColor = ((Drawing.Color) parameter).ToNativeColor();

            return CreateAttributedText(value, '*');
        }
    }
}
