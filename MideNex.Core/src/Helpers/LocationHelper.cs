/*
 * Computes the great-circle distance between two coordinates given in degrees, using the haversine
 * formula on a spherical earth of radius 6371 km, rounded to whole meters.
 */
using System;

namespace MideNex.Helpers
{
    public class LocationHelper
    {
        public static double CalculateDistanceInMeters(double lat1, double lon1, double lat2, double lon2)
        {
            int r = 6371; // Radius of the earth in km
            double dLat = (lat2 - lat1) * (Math.PI / 180);  
            double dLon = (lon2 - lon1) * (Math.PI / 180);  
            double a =   
                Math.Sin(dLat/2) * Math.Sin(dLat/2) +  
                Math.Cos(lat1 * (Math.PI / 180)) * Math.Cos(lat2 * (Math.PI / 180)) *   
                Math.Sin(dLon/2) * Math.Sin(dLon/2);  
            double c = 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1-a));  
            // For example, two points one degree of latitude apart on the same meridian give c ≈
            // 0.017453 radians, so 6371 × 0.017453 × 1000 ≈ 111195 m.
            return Math.Round(r * c * 1000); // Distance in meters
        }
    }
}
