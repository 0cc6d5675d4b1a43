/*
 * Fetches a sponsor banner for a slot from the media API and turns it into a SponsorImage holding
 * its target URL and banner URL.
 */
using System;
using System.Threading.Tasks;
using MideNex.Shared.Helpers;
using MideNex.Shared.Interfaces;
using MideNex.Shared.Interfaces.Services;
using MideNex.Shared.Models.Sponsor;
using MideNex.Shared.Responses.SponsorService;

namespace MideNex.Shared.Services
{
    public class SponsorService : BaseService, ISponsorService
    {
        public SponsorService()
        {
        }

        public SponsorService(IApiHelper apiHelper)
            : base(apiHelper)
        {
        }

        [Obsolete("Run GetSponsorImage with a specific slot identifier instead.")]
        public async Task<SponsorImage> GetSponsorImage()
        {
            // Forwards to the slot overload with one fixed slot identifier.
            var swapImage = await GetSponsorImage(Guid.Parse("924944D4-2D44-43AB-B292-72AE4A3749C4"));
            return swapImage;
        }

        public async Task<SponsorImage> GetSponsorImage(Guid slotId)
        {
            // Interpolation puts the Guid into the query string in its default format: hyphenated
            // and lowercase.
            var response = await _apiHelper.MakeGet<GetSponsorImageResponse>(
              $"/Media_MideNex_API/rest/Banner/1.0/GetBanner?SlotId={slotId}")
                                           .ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);

            return new SponsorImage(response.TargetUrl, response.BannerUrl);
        }
    }
}
