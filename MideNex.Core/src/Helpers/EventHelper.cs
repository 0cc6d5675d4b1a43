/*
 * Decides whether the device qualifies for an event's award. It must be within the event radius,
 * measured in meters by LocationHelper, and inside the event's From–Until window.
 */
using Xamarin.Essentials;
using MideNex.Shared.Models.Events;

namespace MideNex.Helpers
{
    public static class EventHelper
    {
        public static bool ShouldReceiveEventAward(EventLocation eventLocation, Location myLocation)
        {
            bool insideEventCircle = LocationHelper.CalculateDistanceInMeters(eventLocation.Latitude, eventLocation.Longitude,
                myLocation.Latitude, myLocation.Longitude) <= eventLocation.Radius;
            // Both bounds are inclusive. DateTime comparison ignores Kind, so From and Until are
            // compared as if they were local time.
            bool insideEventTimespan = eventLocation.From <= System.DateTime.Now && System.DateTime.Now <= eventLocation.Until;

            return insideEventCircle && insideEventTimespan;
            
        }
    }
}
