/*
 * Token response model; a bare JsonProperty keeps each property name, so the keys are scope,
 * token_type, access_token and expires_in.
 */
using Newtonsoft.Json;

namespace MideNex.Shared.Models.WSO2
{
    public class AccessToken
    {
        [JsonProperty]
        public string scope { get; set; }
        [JsonProperty]
        public string token_type { get; set; }
        [JsonProperty]
        public string access_token { get; set; }
        [JsonProperty]
        public int expires_in { get; set; }
    }
}
