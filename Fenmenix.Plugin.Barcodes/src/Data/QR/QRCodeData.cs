namespace Fenmenix.Plugin.Barcodes.Data.QR
{
    /// <summary>
    /// The module matrix of a QR code without its quiet zone; true is a dark module.
    /// </summary>
    public class QRCodeData
    {
        public QRCodeData(int version, bool[,] modules)
        {
            Version = version;
            Modules = modules;
        }

        public int Version { get; }

        /// <summary>
        /// Indexed [row, column].
        /// </summary>
        public bool[,] Modules { get; }

        public int Size => Modules.GetLength(0);
    }
}
