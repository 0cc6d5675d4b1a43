/*
 * Settings for reaching the gateway: base URL, scope, consumer key and secret, app version,
 * platform and an optional timeout.
 */
using MideNex.Shared.Constants;

namespace MideNex.Shared.Interfaces
{
    public interface IGatewayParameters
    {
        string BaseUrl { get; set; }
        string Scope { get; set; }
        string ConsumerKey { get; set; }
        string ConsumerSecret { get; set; }

        int AppVersion { get; set; }
        Constants.Constants.Platforms Platform { get; set; }
        int? Timeout { get; set; }
    }
}
