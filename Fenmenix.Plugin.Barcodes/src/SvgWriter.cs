/*
 * Builds the SVG markup text shared by the barcode drawers: rect elements, attribute values with
 * markup characters escaped, and culture-independent numbers.
 */
using System.Globalization;
using System.Text;

namespace Fenmenix.Plugin.Barcodes
{
    /// <summary>
    /// Writes the SVG elements of a graphic; numbers always use a dot as decimal separator.
    /// </summary>
    internal static class SvgWriter
    {
        internal static string Number(double value)
        {
            // At most three decimals with trailing zeros dropped: 1.23456 gives "1.235", 4.0 gives
            // "4".
            return value.ToString("0.###", CultureInfo.InvariantCulture);
        }

        internal static void Rect(StringBuilder svg, double x, double y, double width, double height, string fill)
        {
            svg.Append("<rect x=\"").Append(Number(x)).Append("\" y=\"").Append(Number(y))
               .Append("\" width=\"").Append(Number(width)).Append("\" height=\"").Append(Number(height))
               .Append("\" fill=\"").Append(Escape(fill)).Append("\"/>");
        }

        internal static string Escape(string value)
        {
            // Ampersands are replaced first so that the entities added afterwards are not escaped
            // again; null gives an empty value.
            return (value ?? string.Empty).Replace("&", "&amp;").Replace("<", "&lt;").Replace("\"", "&quot;");
        }
    }
}
