/*
 * Response envelope that adds a list of EventLocation models under the EventLocations property.
 */
using MideNex.Shared.Models.Events;
using System.Collections.Generic;

namespace MideNex.Shared.Responses.EventLocationService
{
    public class GetEventLocationResponse : BaseResponse
    {
        public List<EventLocation> EventLocations { get; set; }
    }
}
