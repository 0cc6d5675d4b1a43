/*
 * Action metadata shared by the checkout, click and purchase entries; a null List, Step or Id is
 * left out of the JSON.
 */
using Newtonsoft.Json;

namespace MideNex.Shared.Models.TeeTimes.EnhancedEcommerce
{
    public class ActionField
    {
        [JsonProperty("list", NullValueHandling = NullValueHandling.Ignore)]
        public string List { get; set; }
        [JsonProperty("step", NullValueHandling = NullValueHandling.Ignore)]
        public int? Step { get; set; }
        [JsonProperty("id", NullValueHandling = NullValueHandling.Ignore)]
        public string Id { get; set; }
        /// <summary>
        /// A decimal is never null, so Ignore never drops it: unset revenue is written as 0.
        /// </summary>
        [JsonProperty("revenue", NullValueHandling = NullValueHandling.Ignore)]
        public decimal Revenue { get; set; }
    }
}
