/*
 * Holds one description string for a first-time-app timeline entry.
 */
namespace MideNex.Shared.Models
{
    public class TimelineFirstTimeApp
    {
        public string Description { get; set; }
    }
}
