namespace Fenmenix.Plugin.Barcodes.Models
{
    /// <summary>
    /// Width and height of a graphic, in user units of the SVG it is placed in.
    /// </summary>
    public struct Size
    {
        public Size(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; }

        public int Height { get; }
    }
}
