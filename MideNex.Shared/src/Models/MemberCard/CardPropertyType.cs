/*
 * Lists the kinds of member card property: QR code, text or barcode.
 */
namespace MideNex.Shared.Models.MemberCard
{
    public enum CardPropertyType
    {
        Qrcode = 1,
        Text = 2,
        Barcode = 3
    }
}
