/*
 * Product entry for ecommerce data-layer events. The keys come from JsonProperty, so renaming a
 * property leaves the JSON unchanged, and a null name, id or variant is written as null.
 */
using Newtonsoft.Json;

namespace MideNex.Shared.Models.TeeTimes.EnhancedEcommerce
{
    public class EcommerceProduct
    {
        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonProperty("id")]
        public string Id { get; set; }
        [JsonProperty("price")]
        public decimal Price { get; set; }
        /// <summary>
        /// Written under the key Category with a capital C, as set here.
        /// </summary>
        [JsonProperty("Category")]
        public string Category { get; set; }
        [JsonProperty("exclusiveAvailable")]
        public bool ExclusiveAvailable { get; set; }
        [JsonProperty("variant")]
        public Variant Variant { get; set; }
        [JsonProperty("quantity")]
        public int Quantity { get; set; }
    }
}
