/*
 * Top-level data-layer payload with a login flag and the ecommerce container; a null container is
 * written as null.
 */
using System;
using Newtonsoft.Json;

namespace MideNex.Shared.Models.TeeTimes.EnhancedEcommerce
{
    [Serializable]
    public class DataLayerModel
    {
        [JsonProperty("loginStatus")]
        public bool LoginStatus { get; set; }
        [JsonProperty("ecommerce")]
        public EcommerceContainer Ecommerce { get; set; }
    }
}
