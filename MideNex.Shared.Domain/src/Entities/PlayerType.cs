/*
 * Player kinds numbered from 1, so 0 has no named member.
 */
namespace MideNex.Shared.Domain.Entities
{
    public enum PlayerType
    {
        Greenfee = 1,
        TicketOrMembership
    }
}
