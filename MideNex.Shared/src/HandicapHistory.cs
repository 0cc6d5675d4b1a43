/*
 * Handicap history model shaped like GetHandicapHistoryResponse; its classification is recomputed
 * from CurrentHandicap on each read.
 */
using System.Collections.Generic;
using MideNex.Shared.Helpers;

namespace MideNex.Shared
{
    public class HandicapHistory
    {
        public decimal CurrentHandicap { get; set; }
        public HandicapClassification CurrentHandicapClassification
        {
            get { return HandicapClassificationHelper.GetHandicapClassification(CurrentHandicap); }
        }
        public List<HandicapMutation> HandicapMutations { get; set; }
    }
}
