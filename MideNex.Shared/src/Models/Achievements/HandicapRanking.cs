/*
 * Ranking entry with a handicap whose classification the helper recomputes from Handicap on every
 * read.
 */
using MideNex.Shared.Helpers;

namespace MideNex.Shared.Models.Achievements
{
    public class HandicapRanking : BaseRanking
    {
        public decimal Handicap { get; set; }
        public HandicapClassification HandicapClassification => HandicapClassificationHelper.GetHandicapClassification(this.Handicap);
    }
}
