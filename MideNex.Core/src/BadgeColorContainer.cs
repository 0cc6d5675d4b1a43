/*
 * Holds three colors, primary, secondary and shadow, as plain settable properties.
 */
using System.Drawing;

namespace MideNex
{
    public class BadgeColorContainer
    {
        public Color PrimaryColor { get; set; }

        public Color SecondaryColor { get; set; }

        public Color ShadowColor { get; set; }
    }
}
