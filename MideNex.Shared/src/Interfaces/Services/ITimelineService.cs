using MideNex.Shared.Responses.ShareService;
using MideNex.Shared.Responses.TimelineService;
using System;
using System.Threading.Tasks;

namespace MideNex.Shared.Interfaces.Services
{
	/// <summary>
	/// Timeline service.
	/// </summary>
	public interface ITimelineService
	{
		/// <summary>
		/// Gets the timeline asynchronous.
		/// </summary>
		/// <returns>The timeline asynchronous.</returns>
		/// <param name="memberId">Member identifier.</param>
		/// <param name="offset">Offset.</param>
		/// <param name="limit">Limit.</param>
		Task<GetTimelineResponse> GetTimelineAsync(int memberId, int offset, int limit);

		/// <summary>
		/// Gets the timeline item asynchronous.
		/// </summary>
		/// <returns>The timeline item asynchronous.</returns>
		/// <param name="memberId">Member identifier.</param>
		/// <param name="id">Identifier.</param>
		Task<GetTimelineResponse> GetTimelineItemAsync(int memberId, int id);

		/// <summary>
		/// Gets the timeline item asynchronous.
		/// </summary>
		/// <returns>The timeline item asynchronous.</returns>
		/// <param name="timelineItemId">Timeline item identifier.</param>
		Task<GetTimelineItemResponse> GetTimelineItemAsync(Guid timelineItemId);

		/// <summary>
		/// Gets the timeline comments asynchronous.
		/// </summary>
		/// <returns>The timeline comments asynchronous.</returns>
		/// <param name="timelineId">Timeline identifier.</param>
		/// <param name="offset">Offset.</param>
		Task<GetTimelineCommentsResponse> GetTimelineCommentsAsync(int timelineId, int offset);

		/// <summary>
		/// Like the specified timelineId and memberId.
		/// </summary>
		/// <returns>The like.</returns>
		/// <param name="timelineId">Timeline identifier.</param>
		/// <param name="memberId">Member identifier.</param>
		Task<int> Like(int timelineId, int memberId);

		/// <summary>
		/// Unlike the specified timelineIdk and memberId.
		/// </summary>
		/// <returns>The unlike.</returns>
		/// <param name="timelineId">Timeline identifier.</param>
		/// <param name="memberId">Member identifier.</param>
		Task<int> Unlike(int timelineId, int memberId);

		/// <summary>
		/// Posts the timeline message.
		/// </summary>
		/// <returns>The timeline message.</returns>
		/// <param name="timelineId">Timeline identifier.</param>
		/// <param name="memberId">Member identifier.</param>
		/// <param name="message">Message.</param>
		Task PostTimelineMessage(int timelineId, int memberId, string message);
	}
}
