/*
 * Award reference for a timeline entry: its id, shelf type and award type.
 */
using MideNex.Shared.Enums.Awards;

namespace MideNex.Shared.Models
{
    public class TimelineAward
    {
        public int Id { get; set; }
        public AwardShelfType ShelfType { get; set; }
        public AwardType AwardType { get; set; }
    }
}
