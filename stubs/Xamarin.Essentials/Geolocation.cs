// Stands in for Xamarin.Essentials Geolocation: the phone's position is the setting MIDENEX_LOCATION ("latitude,longitude"); unset means no fix.
using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using StandIns;

namespace Xamarin.Essentials
{
    public static class Geolocation
    {
        public static Task<Location> GetLocationAsync(GeolocationRequest request, CancellationToken cancelToken)
        {
            var parts = HostSettings.Get(HostSettings.Location)?.Split(',');
            return Task.FromResult(parts == null ? null : new Location(
                double.Parse(parts[0], CultureInfo.InvariantCulture), double.Parse(parts[1], CultureInfo.InvariantCulture)));
        }
    }

    public class GeolocationRequest
    {
        /// <summary>
        /// A set position needs neither the accuracy nor the time to wait for a fix.
        /// </summary>
        public GeolocationRequest(GeolocationAccuracy accuracy, TimeSpan timeout)
        {
        }
    }

    public enum GeolocationAccuracy
    {
        Low
    }

    public class Location
    {
        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }
        public double Longitude { get; }
    }
}
