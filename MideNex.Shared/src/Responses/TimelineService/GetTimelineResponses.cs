/*
 * Timeline response envelopes. The comment and timeline pages carry HasNextPage, and Timelines
 * starts as an empty list rather than null. BaseLikeResponse carries the Likes count that Like and
 * Unlike return.
 */
using System.Collections.Generic;
using MideNex.Shared.Models;
using System.ComponentModel.DataAnnotations;

namespace MideNex.Shared.Responses.TimelineService
{
    public class GetTimelineCommentsResponse : BaseResponse
    {
        public List<TimelineComment> Comments { get; set; }
        public bool HasNextPage { get; set; }
    }
    public class GetTimelineResponse : BaseResponse
    {
        public List<Models.Timeline> Timelines { get; set; } = new List<Models.Timeline>();
        public bool HasNextPage { get; set; }
    }

    public class BaseLikeResponse : BaseResponse
    {
        public int Likes { get; set; }
    }
}
