/*
 * Promo-click entry holding one promotion object under the key promotions.
 */
using System;
using Newtonsoft.Json;

namespace MideNex.Shared.Models.TeeTimes.EnhancedEcommerce.PromoClick
{
    [Serializable]
    public class EcommercePromoClick
    {
        [JsonProperty("promotions")]
        public EcommercePromotion Promotions { get; set; }
    }
}
