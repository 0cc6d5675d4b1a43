// Stands in for Mvx.Plugin.Style's font models and text alignment: the named font styles the app registers, and the tags that switch or colour a font inside a text.
using System.Drawing;

namespace Mvx.Plugin.Style
{
    public enum TextAlignment
    {
        None,
        Center
    }
}

namespace Mvx.Plugin.Style.Models
{
    public interface IBaseFont
    {
        string Name { get; }
    }

    public class BaseFont : IBaseFont
    {
        public string Name { get; set; }
        public string FontFilename { get; set; }
        public string FontPlatformName { get; set; }
        public int Size { get; set; }
        public int? LineHeight { get; set; }
        public Color Color { get; set; }
        public Color DisabledColor { get; set; }
        public TextAlignment Alignment { get; set; }
    }

    public class Font : BaseFont
    {
    }

    public enum FontTagAction
    {
        ReplaceFontIfTagged,
        Colorize
    }

    /// <summary>
    /// Text inside the tag is shown in the font named OriginalFontName (Replace), or in that
    /// font's colour only (Colorize).
    /// </summary>
    public class FontTag
    {
        public FontTag(string originalFontName, string tag, FontTagAction action)
        {
            OriginalFontName = originalFontName;
            Tag = tag;
            Action = action;
        }

        public string OriginalFontName { get; }
        public string Tag { get; }
        public FontTagAction Action { get; }
    }
}
