/*
 * Holds the message text of a message timeline entry.
 */
namespace MideNex.Shared.Models
{
    public class TimelineMessage
    {
        public string Message { get; set; }
    }
}
