/*
 * Turns a string into a SpannableString whose marked parts are drawn in a colour taken from the
 * binding parameter, written as "character;colour". Convert reads the marker character and colour
 * and keeps the colour in a field. It then hands the text to the base CreateAttributedText, and
 * SetAttributed paints each given range with that colour.
 */
using Android.Graphics;
using Android.Text;
using Android.Text.Style;
using MideNex.Droid.Converters;
using System;
using System.Drawing;
using System.Globalization;
using System.Linq;

namespace MideNex.Droid
{
    public class AttributedTextColorValueConverter : AttributedTextConverter
    {
        private Android.Graphics.Color _androidColor;

        public override void SetAttributed(SpannableString converted, int startIndex, int endIndex)
        {
            converted.SetSpan(new ForegroundColorSpan(_androidColor), startIndex, endIndex, SpanTypes.ExclusiveExclusive);
        }

        protected override SpannableString Convert(string value, Type targetType, object parameter, CultureInfo culture)
        {            
            var data = parameter.ToString();

            // Without a ';' the text comes back with no spans. For example, "*;#FF0000" gives
            // marker '*' and red.
            if (data == string.Empty || data.IndexOf(';') == -1)
            {
                return new SpannableString(value);
            }

            var parameterSplit = data.Split(';').ToList();
            var characterToSearch = parameterSplit.First()[0];
            var colorSplit = (System.Drawing.Color)new ColorConverter().ConvertFromString(parameterSplit[1]);

            // The colour lives in a field, so one converter instance shared by several bindings
            // paints with whichever colour its last Convert call parsed.
            _androidColor = new Android.Graphics.Color(colorSplit.ToArgb());

            return CreateAttributedText(value, characterToSearch);          
        }
    }
}
