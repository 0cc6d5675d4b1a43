/*
 * Response carrying AwardShelf items in Shelfs.
 */
using System.Collections.Generic;
using MideNex.Shared.Models.Achievements.Awards;

namespace MideNex.Shared.Responses.AchievementService
{
    public class GetAwardsResponse : BaseResponse
    {
        public List<AwardShelf> Shelfs { get; set; }
    }
}
