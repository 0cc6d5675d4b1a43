/*
 * Product-click data-layer entry; products holds a single EcommerceProduct written as one object,
 * and a null field is written as null.
 */
using System;
using Newtonsoft.Json;
using MideNex.Shared.Models.TeeTimes.EnhancedEcommerce;

namespace MideNex.Shared.Models.TeeTimes.EnhancedEcommerce.ProductClick
{
    [Serializable]
    public class EcommerceProductClick
    {
        [JsonProperty("actionField")]
        public ActionField ActionField { get; set; }
        [JsonProperty("products")]
        public EcommerceProduct Products { get; set; }
    }
}
