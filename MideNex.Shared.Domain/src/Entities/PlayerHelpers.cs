/*
 * Extension method turning a PlayerType into the label text shown for it.
 */
namespace MideNex.Shared.Domain.Entities
{
    public static class PlayerHelpers
    {
        public static string GetPlayerTypeText(this PlayerType playerType)
        {
            switch(playerType)
            {
                case PlayerType.Greenfee:
                    return "Greenfee";
                case PlayerType.TicketOrMembership:
                    return "(On)beperkt speelrecht, strippen-, jaarkaart";
                // Values outside the two named members, for example (PlayerType)0, fall through to
                // here and yield an empty string.
                default:
                    return string.Empty;
            }
        }
    }
}
