/*
 * Fetches a Xamarin.Essentials location using the caller's accuracy and timeout.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace MideNex.Services.Location
{
    public interface ILocationService
    {
        Task<Xamarin.Essentials.Location> GetLocation(GeolocationAccuracy accuracy, TimeSpan timeout);
    }
}
