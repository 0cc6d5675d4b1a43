/*
 * Marker-selection screen that differs from its base only in the tracking id it sets.
 */
using MideNex.Shared;

namespace MideNex
{
    public class SelectMarkingForViewModel : BaseMarkerViewModel
    {
        public SelectMarkingForViewModel()
        {
            TrackId = TrackView.ScoreCardMarkerVoorSelecteren;
        }
    }
}
