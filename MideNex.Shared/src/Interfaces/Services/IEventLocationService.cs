/*
 * Fetches the list of event locations, asynchronously.
 */
using MideNex.Shared.Models.Events;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MideNex.Shared.Interfaces.Services
{
    public interface IEventLocationService
    {
        Task<List<EventLocation>> GetEventLocations();
    }
}
