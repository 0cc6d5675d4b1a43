/*
 * Asks the personalization API whether a user, identified by a GSN string, is a MideNex user, and
 * returns the whole typed response.
 */
using System.Threading.Tasks;
using MideNex.Shared.Interfaces;
using MideNex.Shared.Interfaces.Services;
using MideNex.Shared.Responses.PersonalizationService;

namespace MideNex.Shared.Services
{
    public class PersonalizationService : BaseService, IPersonalizationService
    {
        public PersonalizationService()
        {
        }

        public PersonalizationService(IApiHelper apiHelper)
            : base(apiHelper)
        {
        }

        public async Task<IsMideNexUserResponse> GetIsMideNexUserAsync(string gsn)
        {
            // The gsn is passed under the key GSN in the dictionary argument, with false as the
            // last argument. Unlike the other services, this await sets no ConfigureAwait.
            var response = await _apiHelper.MakeGet<IsMideNexUserResponse>(
                "/api/personalization/1.0/GetIsMideNexUser",
                null,
                new System.Collections.Generic.Dictionary<string, string>
                {
                    {"GSN", gsn}
                },
                false);

            return response;
        }
    }
}
