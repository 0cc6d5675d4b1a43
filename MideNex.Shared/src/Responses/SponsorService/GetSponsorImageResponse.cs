/*
 * Response envelope that carries two URL strings: a banner image and its target.
 */
namespace MideNex.Shared.Responses.SponsorService
{
    public class GetSponsorImageResponse : BaseResponse
    {
        public string TargetUrl { get; set; }
        public string BannerUrl { get; set; }
    }
}
