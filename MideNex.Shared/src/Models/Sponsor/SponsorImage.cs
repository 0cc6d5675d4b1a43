/*
 * Read-only pair of banner and target URLs; with no setters, Json.NET fills it through the
 * JsonConstructor whose parameters match the keys.
 */
using Newtonsoft.Json;

namespace MideNex.Shared.Models.Sponsor
{
    public class SponsorImage
    {
        public string TargetUrl { get; }
        public string BannerUrl { get; }

        [JsonConstructor]
        public SponsorImage(string targetUrl, string bannerUrl)
        {
            TargetUrl = targetUrl;
            BannerUrl = bannerUrl;
        }
    }
}
