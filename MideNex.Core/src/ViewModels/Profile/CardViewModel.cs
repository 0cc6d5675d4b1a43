/*
 * Holds an SVG document for a card and reads its pixel size from the width and height attributes
 * of the root element.
 */
using System.Xml.Linq;

namespace MideNex.ViewModels.Profile
{
	public class CardViewModel : BaseLoadingViewModel
	{
        private XDocument _svg;
        public XDocument Svg
        {
            get => _svg;
            set => SetProperty(ref _svg, value);
        }
        public int SvgWidth()
        {
            if (_svg == null)
            {
                return 0;
            }
            // Strips "px" and parses an integer, so "120px" gives 120. A missing document, or text
            // that does not parse, such as "12.5px", gives 0.
            int.TryParse(_svg.Root.Attribute("width").Value.Replace("px", ""), out int width);
            return width;
        }
        public int SvgHeight()
        {
            if (_svg == null)
            {
                return 0;
            }
            int.TryParse(_svg.Root.Attribute("height").Value.Replace("px", ""), out int height);
            return height;
        }
	}
}
