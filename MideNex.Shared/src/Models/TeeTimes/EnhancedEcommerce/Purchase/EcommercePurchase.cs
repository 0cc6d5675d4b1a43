/*
 * Purchase data-layer entry that pairs an action field with one product object.
 */
using Newtonsoft.Json;

namespace MideNex.Shared.Models.TeeTimes.EnhancedEcommerce.Purchase
{
    public class EcommercePurchase
    {
        [JsonProperty("actionField")]
        public ActionField ActionField { get; set; }

        [JsonProperty("products")]
        public EcommerceProduct Products { get; set; }
    }
}
