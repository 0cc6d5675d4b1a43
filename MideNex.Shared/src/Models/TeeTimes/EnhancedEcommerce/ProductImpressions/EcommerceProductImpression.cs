/*
 * Flat impression entry with product fields plus list name and position. It does not derive from
 * EcommerceProduct, so changes there do not reach it, and its keys are all lowercase, including
 * category.
 */
using System;
using Newtonsoft.Json;

namespace MideNex.Shared.Models.TeeTimes.EnhancedEcommerce.ProductImpressions
{
    [Serializable]
    public class EcommerceProductImpression
    {
        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonProperty("id")]
        public string Id { get; set; }
        [JsonProperty("price")]
        public decimal Price { get; set; }
        [JsonProperty("category")]
        public string Category { get; set; }
        [JsonProperty("exclusiveAvailable")]
        public bool ExclusiveAvailable { get; set; }
        [JsonProperty("list")]
        public string List { get; set; }
        [JsonProperty("position")]
        public int Position { get; set; }
    }
}
