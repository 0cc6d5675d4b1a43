/*
 * Fetches the event locations from the achievement API on every call, with no caching, and returns
 * only the response's EventLocations list.
 */
using MideNex.Shared.Helpers;
using MideNex.Shared.Interfaces.Services;
using MideNex.Shared.Models.Events;
using MideNex.Shared.Responses.EventLocationService;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MideNex.Shared.Services
{
    public class EventLocationService : BaseService, IEventLocationService
    {
        public async Task<List<EventLocation>> GetEventLocations()
        {
            var response = await _apiHelper.MakeGet<GetEventLocationResponse>("/api/achievement/1.0/GetEventLocations")
                .ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);

            return response.EventLocations;
        }
    }
}
