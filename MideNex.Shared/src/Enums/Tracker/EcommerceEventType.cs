/*
 * Ecommerce event kinds, each a distinct bit from 1 up to 0x20.
 */
namespace MideNex.Shared.Enums.Tracker
{
    public enum EcommerceEventType
    {
        view_promotion = 1,
        select_promotion = 2,
        view_item_list = 4,
        view_item = 8,
        begin_checkout = 0x10,
        purchase = 0x20
    }
}
