/*
 * Checkout data-layer entry; products holds one EcommerceProduct, written as a single object
 * rather than an array.
 */
using System;
using Newtonsoft.Json;

namespace MideNex.Shared.Models.TeeTimes.EnhancedEcommerce.Checkout
{
    [Serializable]
    public class EcommerceCheckout
    {
        [JsonProperty("actionField")]
        public ActionField ActionField { get; set; }

        [JsonProperty("products")]
        public EcommerceProduct Products { get; set; }
    }
}
