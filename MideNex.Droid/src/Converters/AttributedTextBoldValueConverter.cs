/*
 * Converts bound text to a SpannableString through the base CreateAttributedText, with
 * SetAttributed making a given range bold.
 */
using System;
using System.Globalization;
using Android.Graphics;
using Android.Text;
using Android.Text.Style;

namespace MideNex.Droid.Converters
{
    public class AttributedTextBoldValueConverter : AttributedTextConverter
    {
        public override void SetAttributed(SpannableString converted, int startIndex, int endIndex)
        {
            converted.SetSpan(new StyleSpan(TypefaceStyle.Bold), startIndex, endIndex, SpanTypes.InclusiveExclusive);
        }

        protected override SpannableString Convert(string value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null, empty or whitespace parameter leaves the text unstyled.
            if(string.IsNullOrWhiteSpace(parameter?.ToString()))
            {
                return new SpannableString(value);
            }

            // Only the first character of the parameter string is passed on as the delimiter, so
            // "#x" acts as '#'.
            var parsed = parameter.ToString()[0];

            return CreateAttributedText(value, parsed);
        }
    }
}
