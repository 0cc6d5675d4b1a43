/*
 * Reports through the startLocationService callback, given whether permission was already asked.
 */
using System.Threading.Tasks;

namespace MideNex.Services.Location
{
    public interface ILocationPermissionService
    {
        Task CanStartLocationService(bool askedForLocationPermission, System.Action<bool> startLocationService);
    }
}
