/*
 * Fetches a member's handicap and birdie rankings, award shelves and single awards, and checks for
 * event awards near a latitude and longitude.
 */
using System.Collections.Generic;
using MideNex.Shared.Models;
using System.Threading.Tasks;
using MideNex.Shared.Models.Achievements;
using MideNex.Shared.Models.Achievements.Awards;

namespace MideNex.Shared.Interfaces.Services
{
    public interface IAchievementService
    {
        Task<HandicapRanking> GetHandicapRankingAsync(int memberId);
        Task<BirdieRanking> GetBirdieRankingAsync(int memberId);
        Task<List<AwardShelf>> GetAwardsAsync(int memberId);
        Task<Award> GetAwardAsync(int memberId, int awardId);
        /// <summary>
        /// An award can be looked up by its award id or by its member award id, which are two
        /// different keys.
        /// </summary>
        Task<Award> GetAwardByMemberAwardIdAsync(int memberId, int memberAwardId);
        Task<List<EventAward>> CheckEventAwardByLocation(double latitude, double longitude, int memberId);
    }
}
