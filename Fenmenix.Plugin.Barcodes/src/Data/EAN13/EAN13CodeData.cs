namespace Fenmenix.Plugin.Barcodes.Data.EAN13
{
    /// <summary>
    /// The 13 digits of an EAN-13 code and its 95 modules (guards included); true is a bar.
    /// </summary>
    public class EAN13CodeData
    {
        public EAN13CodeData(string digits, bool[] modules)
        {
            Digits = digits;
            Modules = modules;
        }

        public string Digits { get; }

        public bool[] Modules { get; }
    }
}
