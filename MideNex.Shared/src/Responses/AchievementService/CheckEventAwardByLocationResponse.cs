/*
 * Response holding a list of EventAward items in Event.
 */
using MideNex.Shared.Models.Achievements.Awards;
using System.Collections.Generic;

namespace MideNex.Shared.Responses.AchievementService
{
    public class CheckEventAwardByLocationResponse : BaseResponse
    {
        public List<EventAward> Event { get; set; }
    }
}
