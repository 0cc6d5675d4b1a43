using MideNex.Shared.Enums;
using MideNex.Shared.Enums.Scores;
using MideNex.Shared.Models.ScoreCard;
using MideNex.Shared.Responses;
using MideNex.Shared.Responses.ScoreCardService;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MideNex.Shared.Interfaces.Services
{
	/// <summary>
	/// Service for getting and modifiyng score cards
	/// </summary>
	public interface IScoreCardService
	{
		/// <summary>
		/// Gets the score card async.
		/// </summary>
		/// <returns>The score card async.</returns>
		/// <param name="scoreCardId">Score card identifier.</param>
		Task<ScoreCard> GetScoreCardAsync(int scoreCardId);

		/// <summary>
		/// Creates the score card async.
		/// </summary>
		/// <param name="userId">User identifier</param>
		/// <param name="courseId">Course identifier</param>
		/// <param name="loopId">Course loop identifier</param>
		/// <param name="categoryNumber">Category number(4 or 9-2 for 18 and 3 or 9-1 for 9 hole)</param>
		/// <param name="isQualifying">If set to <c>true</c> is qualifying.</param>
		/// <param name="isCompetition">If set to <c>true</c> is competition.</param>
		/// <param name="markerId">Marker identifier only if there is a marker</param>
		/// <param name="customMarker">Custom marker name if no marker id is present</param>
		/// <param name="markingForId">Marking for user id only when online marker</param>
		/// <param name="cardNumber">Card number Used for finding a run by cardnumber</param>
		/// <param name="date">Date (only for real score cards!)</param>
		/// <param name="source">The origin of the scorecard, for example the device of the user.</param>
		/// <param name="remarks">Remarks that correspond with the scorecard.</param>
		Task<ScoreCard> CreateScoreCardAsync(
			int userId,
			int courseId,
			int loopId,
			int categoryNumber,
			bool isQualifying,
			bool isCompetition,
			int? markerId,
			string customMarker,
			int? markingForId,
			string cardNumber,
			DateTime? date,
			Source source,
			string remarks
		);

        /// <summary>
        /// Creates a scorecard for a foreign ScoreCard
        /// </summary>
        /// <returns></returns>
        /// <param name="foreignScoreCard">Foreign score card.</param>
        Task<CreateForeignScoreCardResponse> CreateForeignScoreCard(ForeignScoreCard foreignScoreCard);

		/// <summary>
		/// Updates the scorecard async.
		/// </summary>
		/// <returns>The scorecard async.</returns>
		/// <param name="scoreCard">Score card.</param>
		Task<ScoreCard> UpdateScoreCardAsync(ScoreCard scoreCard);

		/// <summary>
		/// Submits the score card async.
		/// </summary>
		/// <returns>The score card async.</returns>
		/// <param name="scoreCard">Score card.</param>
		Task<ScoreCard> SubmitScoreCardAsync(ScoreCard scoreCard);

        /// <summary>
        /// Deletes the score card async.
        /// </summary>
        /// <returns>The score card async.</returns>
        /// <param name="scoreCard">Score card.</param>
        Task<bool> DeleteScoreCardAsync(ScoreCard scoreCard);

		/// <summary>
		/// Deletes the score card async.
		/// </summary>
		/// <returns>The score card async.</returns>
		/// <param name="scoreCardId">Score card identifier.</param>
		[Obsolete]
		Task<bool> DeleteScoreCardAsync(int scoreCardId);

		/// <summary>
		/// The no return async.
		/// </summary>
		/// <remarks>
		/// Updates the scorecard with ReturnedAfterLostBallOB set to 0
		/// </remarks>
		/// <returns></returns>
		/// <param name="scoreCard">Score card.</param>
		Task<ScoreCard> NoReturnAsync(ScoreCard scoreCard);

		/// <summary>
		/// Gets scorecards
		/// </summary>
		/// <returns>The score cards list.</returns>
		/// <param name="memberId">Member identifier.</param>
		Task<List<ScoreCard>> GetScoreCardsAsync(int memberId);

		/// <summary>
		/// Gets the latest active score card status asynchronous.
		/// </summary>
		/// <returns>The latest active score cards status async.</returns>
		/// <param name="memberId">Member identifier.</param>
		Task<LatestsActiveScoreCardStatusAsyncResponse> GetLatestsActiveScoreCardStatusAsync(int memberId);

		/// <summary>
		/// Checks if the member can play qualifying
		/// </summary>
		/// <returns>The play qualifying.</returns>
		/// <param name="memberId">Member identifier.</param>
		Task<CanMemberPlayQualifyingResponse> CanMemberPlayQualifyingAsync(int memberId);

		/// <summary>
		/// Accepts the score card async.
		/// </summary>
		/// <returns>The score card async.</returns>
		/// <param name="scoreCard">Score card.</param>
		/// <param name="memberId">Member identifier.</param>
		/// <param name="markerId">Marker identifier.</param>
		Task AcceptScoreCardAsync(ScoreCard scoreCard, int memberId, int markerId);

		/// <summary>
		/// Accepts the score card async.
		/// </summary>
		/// <returns>The score card async.</returns>
		/// <param name="scoreCardId">Score card identifier.</param>
		/// <param name="memberId">Member identifier.</param>
		/// <param name="markerId">Marker identifier.</param>
		[Obsolete]
		Task AcceptScoreCardAsync(int scoreCardId, int memberId, int markerId);

		/// <summary>
		/// Declines the score card async.
		/// </summary>
		/// <returns>The score card async.</returns>
		/// <param name="scoreCardId">Score card identifier.</param>
		/// <param name="motivation">Motivation.</param>
		/// <param name="memberId">Member identifier.</param>
		/// <param name="markerId">Marker identifier.</param>
		[Obsolete]
		Task DeclineScoreCardAsync(int scoreCardId, string motivation, int memberId, int markerId);


		/// <summary>
		/// Gets the handicap index summary async.
		/// </summary>
		/// <returns>The handicap index summary async.</returns>
		Task<GetHandicapIndexSummaryReponse> GetHandicapIndexSummary();

		/// <summary>
		/// Gets the scoring record image async.
		/// </summary>
		/// <returns>The scoring record image async.</returns>
		/// <param name="scale">Scale.</param>
		/// <param name="size">Size size of the card.</param>
		/// <param name="type">Type type of the card.</param>
		Task<BinaryResponse> GetScoringRecordImageAsync(ImageSize size, ImageType type, decimal scale);

		/// <summary>
		/// Declines the score card async.
		/// </summary>
		/// <returns>The score card async.</returns>
		/// <param name="scoreCard">Score card.</param>
		/// <param name="motivation">Motivation.</param>
		/// <param name="memberId">Member identifier.</param>
		/// <param name="markerId">Marker identifier.</param>
		Task DeclineScoreCardAsync(ScoreCard scoreCard, string motivation, int memberId, int markerId);

		/// <summary>
		/// Tracks the followed event
		/// </summary>
		/// <returns>The score card event.</returns>
		/// <param name="trackEvent">Track event.</param>
		/// <param name="scoreCard">Score card.</param>
		/// <param name="customLabel">Custom label.</param>
		Task TrackScoreCardEvent(string trackEvent, ScoreCard scoreCard, string customLabel = "");
	}
}
