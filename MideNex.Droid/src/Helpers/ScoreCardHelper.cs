using System.Linq;
using MideNex.Droid;

namespace MideNex.Helpers
{
    public static class ScoreCardHelper
    {
        /// <summary>
        /// Scrolls the score list to the row of the given score.
        /// </summary>
        public static void SetCursorInScore(PresentableScore score, CustomRecyclerView scores)
        {
            if (score == null || scores?.ItemsSource == null)
                return;

            var position = scores.ItemsSource.Cast<object>().ToList().IndexOf(score);
            if (position >= 0)
                scores.ScrollToPosition(position);
        }
    }
}
