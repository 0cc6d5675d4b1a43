/*
 * Client for the timeline API. It fetches pages, single items and comments, and posts likes,
 * unlikes and comments through the inherited _apiHelper. Like, Unlike and PostTimelineMessage
 * await a tracking event before making the request, so an exception from tracking stops the
 * request from being sent.
 */
using System.Threading.Tasks;
using MideNex.Shared.Exceptions;
using MideNex.Shared.Helpers;
using MideNex.Shared.Interfaces;
using MideNex.Shared.Interfaces.Services;
using MideNex.Shared.Models;
using MideNex.Shared.Responses.TimelineService;
using MideNex.Shared.Responses.ShareService;
using System.Collections.Generic;
using MideNex.Shared.Responses;

namespace MideNex.Shared.Services
{
    public class TimelineService : BaseService, ITimelineService
    {
        public TimelineService()
        {
        }

        public TimelineService(IApiHelper apiHelper) : base(apiHelper)
        {
        }

        public async Task<GetTimelineResponse> GetTimelineAsync(int memberId, int offset, int limit)
        {
            // Clamps limit to at least 1, so 0 or -5 becomes 1; offset is sent unchanged, negative
            // values included.
            limit = (limit < 1) ? 1 : limit;

            var queryParams = new Dictionary<string, string>()
            {
                { "Offset",   offset.ToString() },
                { "Limit",    limit.ToString() }
            };

            // Here the dictionary goes in the second argument with null in the third, the reverse
            // of the calls in TeeTimesService.
            var response = await _apiHelper.MakeGet<GetTimelineResponse>("/api/timeline/1.0/GetTimeline", queryParams, null, true).ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);

            return response;
        }

        public async Task<GetTimelineResponse> GetTimelineItemAsync(int memberId, int id)
        {
            // Reuses the GetTimeline endpoint, asking for a one-item page from offset 0 filtered
            // by TimelineId, so the result arrives as a GetTimelineResponse.
            var queryParams = new Dictionary<string, string>()
            {
                { "Offset",   "0" },
                { "Limit",    "1" },
                { "TimelineId", id.ToString()}
            };

            var response = await _apiHelper.MakeGet<GetTimelineResponse>("/api/timeline/1.0/GetTimeline", queryParams, null, true).ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);

            return response;
        }

        public async Task<int> Like(int timelineId, int memberId)
        {
            await TrackerHelper.Tracker.TrackEvent("like_status_update", string.Empty, null);

            var queryParams = new Dictionary<string, string>()
            {
                { "TimelineId", timelineId.ToString() },
            };

            // No body is posted; the id travels in the query dictionary, and the returned Likes
            // count is handed back.
            var response = await _apiHelper.MakePost<BaseLikeResponse>("/api/timeline/1.0/Like", null, queryParams, true).ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);

            return response.Likes;
        }

        public async Task<int> Unlike(int timelineId, int memberId)
        {
            await TrackerHelper.Tracker.TrackEvent("unlike_status_update", string.Empty, null);

            // Builds a string-to-object dictionary for MakeDelete, unlike the string-to-string
            // dictionaries passed to MakeGet and MakePost here.
            var queryParams = new Dictionary<string, object>()
            {
                { "TimelineId", timelineId.ToString() },
            };

            var response = await _apiHelper.MakeDelete<BaseLikeResponse>("/api/timeline/1.0/Unlike", queryParams, true).ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);

            return response.Likes;
        }

        public async Task<GetTimelineItemResponse> GetTimelineItemAsync(System.Guid timelineId)
        {
            // The Guid is sent in its default hyphenated form under TimelineGuid. This is the only
            // timeline call that passes false as the helper's last argument.
            var queryParams = new Dictionary<string, string>()
            {
                { "TimelineGuid",   timelineId.ToString() }
            };

            var response = await _apiHelper.MakeGet<GetTimelineItemResponse>("/api/timeline/1.0/GetTimelineItem", queryParams, null, false).ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);

            return response;
        }

        public async Task<GetTimelineCommentsResponse> GetTimelineCommentsAsync(int timelineId, int offset)
        {
            // Sends no limit, only TimelineId and Offset; HasNextPage on the response tells
            // whether more comments follow.
            var queryParams = new Dictionary<string, string>()
            {
                { "TimelineId", timelineId.ToString() },
                { "Offset", offset.ToString()}
            };

            var response = await _apiHelper.MakeGet<GetTimelineCommentsResponse>("/api/timeline/1.0/GetTimelineComments", queryParams, null, true).ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);
            return response;
        }

        public async Task PostTimelineMessage(int timelineId, int memberId, string message)
        {
            await TrackerHelper.Tracker.TrackEvent("post_timeline_comment", string.Empty, null);

            var queryParams = new Dictionary<string, string>()
            {
                { "TimelineId", timelineId.ToString() }
            };

            // The message goes in the body as a TimelineMessage and the timeline id in the query;
            // the returned BaseResponse is not inspected.
            var content = new TimelineMessage()
            {
                Message = message
            };
         
            await _apiHelper.MakePost<BaseResponse>("/api/timeline/1.0/PostTimelineMessage", content, queryParams, true).ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);
        }
    }
}
