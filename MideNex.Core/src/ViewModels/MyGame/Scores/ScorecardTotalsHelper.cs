/*
 * Extension methods that turn a scorecard's per-hole strokes into total texts and a colour. Each
 * compares the sum of NumberOfStrokes with the sum of AdjustedStrokes. When they differ,
 * GetTotalHitsText shows the raw total followed by " > ", and GetAdjustTotalHitsText supplies the
 * adjusted total to follow it. TotalHitsColor switches to the lighter blue in that case.
 */
namespace MideNex.ViewModels.MyGame.Scores
{
    using MideNex.Shared;
    using MideNex.Shared.Models.ScoreCard;
    using MvvmCross;
    using System.Drawing;
    using System.Linq;

    public static class ScorecardTotalsHelper
    {
        /// <summary>
        /// markeeHits picks the marked player's scores instead of the card's own; skipAdjustment
        /// forces the plain total even when the adjusted sum differs.
        /// </summary>
        public static string GetTotalHitsText(this ScoreCard scorecard, bool markeeHits, bool skipAdjustment = false)
        {
            if (scorecard == null)
            {
                return "-";
            }

            var hits = markeeHits ? scorecard.ScoresOfMarkee : scorecard.Scores;
            if (hits != null)
            {
                var totalHits = hits.Sum(c => c.NumberOfStrokes);

                // Adjusted as IsAdjusted counts it, on the hits shown.
                if (totalHits == hits.Sum(c => c.AdjustedStrokes) || skipAdjustment)
                {
                    // A matching total of zero, as on a card with no strokes entered, shows "-"
                    // instead of "0".
                    if(totalHits != 0)
                    {
                        return totalHits.ToString();
                    }
                    else
                    {
                        return "-";
                    }
                }

                // Example: a raw total of 90 and an adjusted total of 87 give "90 > ", which the
                // 87 from GetAdjustTotalHitsText completes; a zero raw total still prints here as
                // "0 > ".
                return string.Format("{0} > ", totalHits);
            }

            return "-";
        }

        /// <summary>
        /// Bepaal of een scorekaart aangepast is
        /// </summary>
        public static bool IsAdjusted(this ScoreCard scorecard)
        {
            if (scorecard != null)
            {
                var totalStrokes = scorecard.Scores.Sum(c => c.NumberOfStrokes);
                var totalStrokesAdjusted = scorecard.Scores.Sum(c => c.AdjustedStrokes);
                return totalStrokes != totalStrokesAdjusted;
            }

            return false;
        }

        public static string GetAdjustTotalHitsText(this ScoreCard scorecard)
        {
            if (scorecard != null && scorecard.Scores != null)
            {
                if (IsAdjusted(scorecard))
                {
                    var totalStrokes = scorecard.Scores.Sum(c => c.NumberOfStrokes);
                    var totalStrokesAdjusted = scorecard.Scores.Sum(c => c.AdjustedStrokes);
                    if (totalStrokesAdjusted != totalStrokes)
                    {
                        return string.Format("{0}", totalStrokesAdjusted);
                    }
                }
            }

            return "";
        }

        public static Color TotalHitsColor(this ScoreCard scorecard)
        {
            if(scorecard.IsAdjusted())
            {
                return Colors.PrimaryBlueLight;
            }

            return Colors.PrimaryBlue;
        }
    }
}
