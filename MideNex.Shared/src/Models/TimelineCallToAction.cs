/*
 * Text and URL pair for a timeline call-to-action.
 */
namespace MideNex.Shared.Models
{
    public class TimelineCallToAction
    {
        public string Text { get; set; }
        public string Url { get; set; }
    }
}
