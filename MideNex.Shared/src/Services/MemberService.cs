/*
 * Wraps three account endpoints through the inherited API helper: searching members for a marker,
 * listing the latest markers, and loading one member by id. Each method makes a single GET built
 * from its arguments and returns one property of the typed response as it arrives.
 */
using MideNex.Shared.Helpers;
using MideNex.Shared.Interfaces.Services;
using MideNex.Shared.Models;
using MideNex.Shared.Responses.MemberService;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace MideNex.Shared.Services
{
    public class MemberService : BaseService, IMemberService
    {
        /// <summary>
        /// The term is trimmed but, unlike the course search, keeps its case. The flag is sent as
        /// "1" or "0".
        /// </summary>
        public async Task<List<Member>> FindMarkersAsync(int memberId, string searchTerm, bool activeMembersOnly, CancellationToken token)
        {
            // A null searchTerm throws here, before any request is sent.
            searchTerm = searchTerm.Trim();

            var result = await _apiHelper.MakeGet<FindMarkersResponse>("/api/account/1.0/GetMembersForMarker", new Dictionary<string, string> { { "SearchTerm", searchTerm }, { "ActiveMembersOnly", activeMembersOnly ? "1" : "0" } })
                .ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);

            // Checked only after the response arrives; the request itself is not cancelled.
            token.ThrowIfCancellationRequested();

            // The list is handed back as the response holds it, with no further filtering.
            return result.Members;
        }

        /// <summary>
        /// Takes no parameters, so the request carries no query values.
        /// </summary>
        public async Task<List<FriendResult>> GetLatestMarkersAsync()
        {
            var result = await _apiHelper.MakeGet<GetLatestMarkerResponse>("/api/account/1.0/GetLatestMarkers")
                .ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);

            return result.LatestMarkers;
        }

        public async Task<Member> GetMemberAsync(int id)
        {
            // The id is sent as its decimal string, so 42 becomes "42".
            var response = await _apiHelper.MakeGet<GetMemberResponse>("/api/account/1.0/GetMember", new Dictionary<string, string> { { "Id", id.ToString() } })
                .ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);

            return response.Member;
        }
    }
}
