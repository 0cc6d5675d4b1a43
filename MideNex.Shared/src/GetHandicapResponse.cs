/*
 * Service response carrying a handicap. Its classification is not stored but computed from
 * Handicap on every read.
 */
using MideNex.Shared.Helpers;
using MideNex.Shared.Responses;

namespace MideNex.Shared
{
    public class GetHandicapResponse : BaseResponse
    {
		public decimal Handicap { get; set; }
        public HandicapClassification HandicapClassification
        {
            get { return HandicapClassificationHelper.GetHandicapClassification(Handicap); }
        }
    }
}
