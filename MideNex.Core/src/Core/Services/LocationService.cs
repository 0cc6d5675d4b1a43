/*
 * Wraps a single geolocation request with a caller-chosen accuracy and timeout and turns any
 * exception into a null result, so callers such as the event check need only a null test.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;
using MideNex.Common.Attributes;
using MideNex.Services.Location;
using Location = Xamarin.Essentials.Location;

namespace MideNex.Core.Services
{
    [RegisterInterfaceAsLazySingleton]
    public class LocationService : ILocationService
    {
        CancellationTokenSource CancellationTokenSource;

        public async Task<Location> GetLocation(GeolocationAccuracy accuracy, TimeSpan timeout)
        {
            try
            {
                var geolocationRequest = new GeolocationRequest(accuracy, timeout);

                // A new token source replaces the field on every call.
                CancellationTokenSource = new CancellationTokenSource();
                var location = await Geolocation.GetLocationAsync(geolocationRequest, CancellationTokenSource.Token).ConfigureAwait(false);
                return location ?? null;
            }
            catch
            {
                return null;
            }
        }
    }
}
