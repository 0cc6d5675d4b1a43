/*
 * Response carrying one Award.
 */
using MideNex.Shared.Models.Achievements.Awards;

namespace MideNex.Shared.Responses.AchievementService
{
    public class GetAwardResponse : BaseResponse
    {
        public Award Award { get; set; }
    }
}
