/*
 * Navigation parameter holding a scorecard object, its id, member and marker ids, and a
 * notification-origin flag that defaults to false.
 */
namespace MideNex.PresentationHints
{
    public class ScorecardParameter
    {
        public Shared.Models.ScoreCard.ScoreCard Scorecard { get; set; }
        public int ScorecardId { get; set; }
        public int MemberId { get; set; }
        public int MarkerId { get; set; }
        public bool DirectNavigationFromNotification { get; set; } = false;
    }
}
