/*
 * Promo-view entry holding a list of promotions, written as an array under promotions.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MideNex.Shared.Models.TeeTimes.EnhancedEcommerce.PromoView
{
    [Serializable]
    public class EcommercePromoView
    {
        [JsonProperty("promotions")]
        public List<EcommercePromotion> Promotions { get; set; }
    }
}
