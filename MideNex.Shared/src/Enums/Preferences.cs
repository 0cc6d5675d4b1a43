/*
 * Member preference settings used as ids 1 to 12, one per notification, newsletter, search, card
 * or exchange option, so 0 names none of them.
 */
namespace MideNex.Shared.Enums
{
    public enum Preferences
    {
        ReceiveNotificationsByEmail = 1,
        ReceivePushNotifications = 2,
        ReceiveServiceNotifications = 3,
        ReceiveActualityNotifications = 4,
        ReceiveRalbeNiaEmailNewsletter = 5,
        ReceiveRalbeNiaMagazine = 6,
        ReceiveNGFnlEmailNewsletter = 7,
        ReceiveLandaTixEmailNewsletter = 8,
        IsAvailableInSearch = 9,
        ReceivePhysicalMembercard = 10,
        AllowDGAExchange = 11,
        IsAvailableInMarkerSearch = 12
    }
}
