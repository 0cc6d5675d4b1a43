namespace Fenmenix.Plugin.Barcodes.Models
{
    /// <summary>
    /// Top-left corner of a graphic, in user units of the SVG it is placed in.
    /// </summary>
    public struct Point
    {
        public Point(int x, int y)
        {
            X = x;
            Y = y;
        }

        public int X { get; }

        public int Y { get; }
    }
}
