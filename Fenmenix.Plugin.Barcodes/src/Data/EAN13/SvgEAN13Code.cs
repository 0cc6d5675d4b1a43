using System.Text;
using Fenmenix.Plugin.Barcodes.Models;

namespace Fenmenix.Plugin.Barcodes.Data.EAN13
{
    /// <summary>
    /// Draws an EAN-13 code as SVG elements: a light background with the quiet zones, the bars,
    /// and optionally the digits under them.
    /// </summary>
    public class SvgEAN13Code
    {
        // Light modules left and right of the bars.
        private const int LeftQuietZone = 11;
        private const int RightQuietZone = 7;

        private readonly EAN13CodeData _data;

        public SvgEAN13Code(EAN13CodeData data)
        {
            _data = data;
        }

        /// <summary>
        /// Each module is barWidth wide; the graphic is 113 modules wide and height high, its
        /// top-left corner at position. With digits the bars leave room for a text line below,
        /// except the guard bars, which reach halfway into it.
        /// </summary>
        public string GetGraphic(int barWidth, int height, Point position, bool showDigits, string darkColorHex, string lightColorHex, string fontStyle)
        {
            var fontSize = 9 * barWidth;
            var barsLeft = position.X + LeftQuietZone * barWidth;

            var svg = new StringBuilder();
            SvgWriter.Rect(svg, position.X, position.Y, (LeftQuietZone + _data.Modules.Length + RightQuietZone) * barWidth, height, lightColorHex);

            for (var i = 0; i < _data.Modules.Length; i++)
            {
                if (!_data.Modules[i])
                    continue;
                var start = i;
                while (i + 1 < _data.Modules.Length && _data.Modules[i + 1])
                    i++;
                var isGuard = start < 3 || (start >= 45 && start < 50) || start >= 92;
                var barHeight = !showDigits ? height : isGuard ? height - fontSize / 2 : height - fontSize;
                SvgWriter.Rect(svg, barsLeft + start * barWidth, position.Y, (i - start + 1) * barWidth, barHeight, darkColorHex);
            }

            if (showDigits)
            {
                // The first digit stands in the left quiet zone, the others under their 7 modules.
                for (var i = 0; i < _data.Digits.Length; i++)
                {
                    var center = i == 0 ? -4 : i <= 6 ? 3 + (i - 1) * 7 + 3.5 : 50 + (i - 7) * 7 + 3.5;
                    svg.Append("<text x=\"").Append(SvgWriter.Number(barsLeft + center * barWidth))
                       .Append("\" y=\"").Append(SvgWriter.Number(position.Y + height))
                       .Append("\" font-size=\"").Append(fontSize)
                       .Append("\" text-anchor=\"middle\" fill=\"").Append(SvgWriter.Escape(darkColorHex)).Append('"');
                    if (!string.IsNullOrEmpty(fontStyle))
                        svg.Append(" style=\"").Append(SvgWriter.Escape(fontStyle)).Append('"');
                    svg.Append('>').Append(_data.Digits[i]).Append("</text>");
                }
            }

            return svg.ToString();
        }
    }
}
