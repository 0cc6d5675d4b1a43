/*
 * An event location: id, name, center coordinates with an integer radius, and a From to Until time
 * window.
 */
using System;

namespace MideNex.Shared.Models.Events
{
    public class EventLocation
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public int Radius { get; set; }
        public DateTime From { get; set; }
        public DateTime Until { get; set; }
    }
}
