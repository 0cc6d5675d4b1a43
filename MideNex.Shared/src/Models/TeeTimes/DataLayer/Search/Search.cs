/*
 * Search data-layer entries; with no JsonProperty, the keys are written exactly as searchTerm and
 * _event.
 */
using MideNex.Shared.Models.TeeTimes.EnhancedEcommerce;

namespace MideNex.Shared.Models.TeeTimes.DataLayer.Search
{
    public class Search
    {
        public string searchTerm { get; set; }
    }

    public class SearchClick : Search
    {
        public string _event { get; set; }
    }
}
