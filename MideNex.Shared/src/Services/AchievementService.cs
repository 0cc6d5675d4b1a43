/*
 * Fetches achievement data: handicap and birdie rankings, award shelves, and event awards near a
 * location. GetAwardAsync and GetAwardByMemberAwardIdAsync reuse GetAwardsAsync and search the
 * flattened shelves locally, so each single lookup costs one full awards request.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MideNex.Shared.Helpers;
using MideNex.Shared.Interfaces.Services;
using MideNex.Shared.Models.Achievements;
using MideNex.Shared.Models.Achievements.Awards;
using MideNex.Shared.Responses.AchievementService;

namespace MideNex.Shared.Services
{
    public class AchievementService : BaseService, IAchievementService
    {
        public async Task<HandicapRanking> GetHandicapRankingAsync(int memberId)
        {
            // No parameters are sent. Only the HandicapRanking part of the response is returned.
            var response = await _apiHelper.MakeGet<GetHandicapRankingResponse>(
                $"/api/achievement/1.0/GetHandicapRanking",
                null,
                null,
                true)
                .ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);

            return response.HandicapRanking;
        }

        public async Task<BirdieRanking> GetBirdieRankingAsync(int memberId)
        {
            // Same shape as GetHandicapRankingAsync, returning only the BirdieRanking part.
            var response = await _apiHelper.MakeGet<GetBirdieRankingResponse>(
                $"/api/achievement/1.0/GetBirdieRanking",
                null,
                null,
                true)
                .ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);

            return response.BirdieRanking;
        }

        public async Task<List<AwardShelf>> GetAwardsAsync(int memberId)
        {
            // The member id is sent as a MemberId entry. The result groups awards into shelves,
            // each holding its own Awards list.
            var response = await _apiHelper.MakeGet<GetAwardsResponse>(
                $"/api/achievement/1.0/GetAwards",
                new Dictionary<string, string>{
                    { "MemberId", memberId.ToString() }
                },
                null,
                true)
                .ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);

            return response.Shelfs;
        }

        public async Task<Award> GetAwardAsync(int memberId, int awardId)
        {
            var awardShelfs = await GetAwardsAsync(memberId);

            // Flattens every shelf and returns the first award whose Id matches, or null when none
            // does.
            return awardShelfs.SelectMany(a => a.Awards)
                            .FirstOrDefault(a => a.Id == awardId);
        }

        public async Task<Award> GetAwardByMemberAwardIdAsync(int memberId, int memberAwardId)
        {
            var awardShelfs = await GetAwardsAsync(memberId);

            // The same search as GetAwardAsync, but matched on MemberAwardId; returns null when
            // none matches.
            return awardShelfs.SelectMany(a => a.Awards)
                            .FirstOrDefault(a => a.MemberAwardId == memberAwardId);
        }

        public async Task<List<EventAward>> CheckEventAwardByLocation(double latitude, double longitude, int memberId)
        {
            // Coordinates are formatted with en-US culture so the decimal separator is always a
            // dot. For example, 52.37 is sent as "52.37" even where the device culture would write
            // "52,37".
            var response = await _apiHelper.MakeGet<CheckEventAwardByLocationResponse>(
                $"/api/achievement/1.0/CheckEventAwardByLocation",
                new Dictionary<string, string>{
                    { "Latitude", latitude.ToString(new System.Globalization.CultureInfo("en-US"))},
                    { "Longitude", longitude.ToString(new System.Globalization.CultureInfo("en-US")) }
                },
                null,
                true)
                .ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);

            return response.Event;
        }
    }
}
