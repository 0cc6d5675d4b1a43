/*
 * Adds the product's list position for click entries.
 */
using Newtonsoft.Json;

namespace MideNex.Shared.Models.TeeTimes.EnhancedEcommerce.ProductClick
{
    public class ClickProduct : EcommerceProduct
    {
        [JsonProperty("position")]
        public int Position { get; set; }
    }
}
