/*
 * Wraps the ecommerce sections of a data-layer push: impressions, product click, promo view, promo
 * click, checkout and purchase. Every section uses NullValueHandling.Ignore, so only the sections
 * that are set appear in the JSON. For example, setting just Checkout yields an object whose
 * single key is checkout.
 */
using System;
using System.Collections.Generic;
using MideNex.Shared.Models.TeeTimes.EnhancedEcommerce.ProductImpressions;
using MideNex.Shared.Models.TeeTimes.EnhancedEcommerce.ProductClick;
using MideNex.Shared.Models.TeeTimes.EnhancedEcommerce.PromoView;
using MideNex.Shared.Models.TeeTimes.EnhancedEcommerce.PromoClick;
using MideNex.Shared.Models.TeeTimes.EnhancedEcommerce.Checkout;
using MideNex.Shared.Models.TeeTimes.EnhancedEcommerce.Purchase;
using Newtonsoft.Json;
namespace MideNex.Shared.Models.TeeTimes.EnhancedEcommerce
{
    [Serializable]
    public class EcommerceContainer
    {
        /// <summary>
        /// Any IEnumerable works here, and Json.NET writes it as a JSON array.
        /// </summary>
        [JsonProperty("impressions", NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<EcommerceProductImpression> Impressions { get; set; }

        [JsonProperty("click", NullValueHandling = NullValueHandling.Ignore)]
        public EcommerceProductClick Click { get; set; }

        [JsonProperty("promoView", NullValueHandling = NullValueHandling.Ignore)]
        public EcommercePromoView PromoView { get; set; }

        [JsonProperty("promoClick", NullValueHandling = NullValueHandling.Ignore)]
        public EcommercePromoClick PromoClick { get; set; }
        
        [JsonProperty("checkout", NullValueHandling = NullValueHandling.Ignore)]
        public EcommerceCheckout Checkout { get; set; }

        [JsonProperty("purchase", NullValueHandling = NullValueHandling.Ignore)]
        public EcommercePurchase Purchase { get; set; }
    }
}
