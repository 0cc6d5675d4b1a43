using System.Text;
using Fenmenix.Plugin.Barcodes.Models;

namespace Fenmenix.Plugin.Barcodes.Data.QR
{
    /// <summary>
    /// Draws a QR code as SVG elements: a light background and one path of the dark modules.
    /// </summary>
    public class SvgQRCode
    {
        private readonly QRCodeData _data;

        public SvgQRCode(QRCodeData data)
        {
            _data = data;
        }

        /// <summary>
        /// Fills the rectangle of the given size at the given position; with quiet zones the
        /// code keeps a light border of four modules on each side.
        /// </summary>
        public string GetGraphic(Size viewBox, Point position, string darkColorHex, string lightColorHex, bool drawQuietZones)
        {
            var quietZone = drawQuietZones ? 4 : 0;
            var count = _data.Size + 2 * quietZone;
            var moduleWidth = (double)viewBox.Width / count;
            var moduleHeight = (double)viewBox.Height / count;

            var svg = new StringBuilder();
            SvgWriter.Rect(svg, position.X, position.Y, viewBox.Width, viewBox.Height, lightColorHex);

            var path = new StringBuilder();
            for (var row = 0; row < _data.Size; row++)
            {
                for (var column = 0; column < _data.Size; column++)
                {
                    if (!_data.Modules[row, column])
                        continue;
                    // One rectangle per run of dark modules in a row.
                    var start = column;
                    while (column + 1 < _data.Size && _data.Modules[row, column + 1])
                        column++;
                    path.Append('M').Append(SvgWriter.Number(position.X + (start + quietZone) * moduleWidth))
                        .Append(',').Append(SvgWriter.Number(position.Y + (row + quietZone) * moduleHeight))
                        .Append('h').Append(SvgWriter.Number((column - start + 1) * moduleWidth))
                        .Append('v').Append(SvgWriter.Number(moduleHeight))
                        .Append('h').Append(SvgWriter.Number(-(column - start + 1) * moduleWidth)).Append('z');
                }
            }
            svg.Append("<path d=\"").Append(path).Append("\" fill=\"").Append(SvgWriter.Escape(darkColorHex)).Append("\"/>");

            return svg.ToString();
        }
    }
}
