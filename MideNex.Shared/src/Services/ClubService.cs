/*
 * Looks up one club by id through the API helper inherited from the base service and returns only
 * the club from the reply.
 */
using System.Threading.Tasks;
using MideNex.Shared.Helpers;
using MideNex.Shared.Interfaces.Services;
using MideNex.Shared.Models.Club;

namespace MideNex.Shared.Services
{
    public class ClubService : BaseService, IClubService
    {
        /// <summary>
        /// The id is sent as its string form, and the final true is the token-required flag, so the
        /// request uses the stored session token.
        /// </summary>
        public async Task<Club> GetClubAsync(int id)
        {
            // Club lookups are not cached; each call hits the service.
            var response = await _apiHelper.MakeGet<GetClubResponse>(
                $"/api/club/1.0/GetClub",
                new System.Collections.Generic.Dictionary<string, string>
                {
                    { "Id", id.ToString()}
                },
                null,
                true)
                .ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);

            // Nothing else in the reply is checked before the club is returned.
            return response.Club;
        }
    }
}
