/*
 * Service response with the current handicap and its list of mutations. The classification is not
 * stored; it is computed from CurrentHandicap on every read.
 */
using System.Collections.Generic;
using MideNex.Shared.Helpers;
using MideNex.Shared.Responses;

namespace MideNex.Shared
{
    public class GetHandicapHistoryResponse : BaseResponse
    {
        public decimal CurrentHandicap { get; set; }
        public HandicapClassification CurrentHandicapClassification
        {
            get { return HandicapClassificationHelper.GetHandicapClassification(CurrentHandicap); }
        }
        public List<HandicapMutation> HandicapMutations { get; set; }
    }
}
