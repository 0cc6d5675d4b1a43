using System.Collections.Generic;
using System.Text;
using Android.Text;
using MvvmCross.Converters;

namespace MideNex.Droid.Converters
{
    /// <summary>
    /// Base of the converters that style the parts of a text between two marker characters, e.g.
    /// "Voer je *scorekaarten* in". The markers are removed; each subclass sets its own style.
    /// </summary>
    public abstract class AttributedTextConverter : MvxValueConverter<string, SpannableString>
    {
        public abstract void SetAttributed(SpannableString converted, int startIndex, int endIndex);

        protected SpannableString CreateAttributedText(string value, char marker)
        {
            var text = new StringBuilder();
            var ranges = new List<int>();
            foreach (var character in value)
            {
                if (character == marker)
                    ranges.Add(text.Length);
                else
                    text.Append(character);
            }

            var converted = new SpannableString(text.ToString());
            // A marker without its closing partner styles nothing.
            for (var i = 0; i + 1 < ranges.Count; i += 2)
                SetAttributed(converted, ranges[i], ranges[i + 1]);

            return converted;
        }
    }
}
