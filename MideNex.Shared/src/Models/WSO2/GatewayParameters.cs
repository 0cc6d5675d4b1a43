/*
 * Settings for reaching the gateway through IGatewayParameters: base URL, scope, consumer key and
 * secret, platform, app version and timeout.
 */
using MideNex.Shared.Constants;
using MideNex.Shared.Interfaces;

namespace MideNex.Shared.Models.WSO2
{
    public class GatewayParameters : IGatewayParameters
    {
        public string BaseUrl { get; set; }
        public string Scope { get; set; }
        public string ConsumerKey { get; set; }
        public string ConsumerSecret { get; set; }
        public Constants.Constants.Platforms Platform { get; set; }
        public int AppVersion { get; set; }
        /// <summary>
        /// Nullable, so null marks that no timeout value was set.
        /// </summary>
        public int? Timeout { get; set; }
    }
}
