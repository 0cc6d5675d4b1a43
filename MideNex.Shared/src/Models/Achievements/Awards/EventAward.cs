/*
 * Two flags for one event id: whether it has an award and whether it is awarded.
 */
namespace MideNex.Shared.Models.Achievements.Awards
{
    public class EventAward
    {
        public string EventId { get; set; }
        public bool HasAward { get; set; }
        public bool IsAwarded { get; set; }
    }
}
