using Newtonsoft.Json;

namespace MideNex.Shared.Models.TeeTimes.EnhancedEcommerce
{
    /// <summary>
    /// Promotion entry of a promotion view or click event.
    /// </summary>
    public class EcommercePromotion
    {
        [JsonProperty("id")]
        public string Id { get; set; }
        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonProperty("creative")]
        public string Creative { get; set; }
        [JsonProperty("position")]
        public string Position { get; set; }
    }
}
