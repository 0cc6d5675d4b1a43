/*
 * Converts scorecards or timeline rounds into result items and runs the scorecard lifecycle:
 * create, submit, marker accept or decline, pause, clear, no return. It also answers queries for
 * active cards, qualifying eligibility and the handicap index summary.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MideNex.Shared.Interfaces;
using MideNex.Shared.Models.ScoreCard;
using MideNex.Shared.Responses.ScoreCardService;
using MideNex.Core.Models;
using MideNex.Shared.Models;
namespace MideNex.Core.Services
{
    public interface IScoreCardManager
    {
        List<ScoreCardResultItem> ConvertScoreCardResults(ScoreCard scorecard);
        List<ScoreCardResultItem> ConvertScoreCardResults(TimelineRound achievements, bool isMyTimeLine);
        
        /// <summary>
        /// Marker and marking-for IDs are nullable and remarks defaults to an empty string, so
        /// callers may leave them out.
        /// </summary>
        Task<ScoreCard> CreateScoreCard(int memberId, int courseId, int loopId, int gender, bool isQualifying, bool isCompetition, int? markerId, int? markingForId, DateTime date, string remarks = "");
        Task<ScoreCard> SubmitScoreCard(ScoreCard scorecard);
        Task AcceptScoreCard(ScoreCard scoreCard, int memberId, int markerId);
        /// <summary>
        /// Unlike AcceptScoreCard, declining also requires a motivation string besides the member
        /// and marker IDs.
        /// </summary>
        Task DeclineScoreCard(ScoreCard scoreCard, string motivation, int memberId, int markerId);
        Task ClearPausedScoreCard();
        Task PauseScoreCard(ScoreCard scoreCard);
        Task<ScoreCard> GetActiveScoreCard(int memberId);

        Task<List<ScoreCard>> GetScoreCards(int memberId);

        Task<ScoreCard> GetScoreCard(int scoreCard);

        Task<CanMemberPlayQualifyingResponse> CanMemberPlayQualifying(int memberId);

        QualifyingReason GetReadableQualifyingReason(CanMemberPlayQualifyingReason reason);

        Task<ScoreCard> NoReturn(ScoreCard scoreCard);
        Task<GetHandicapIndexSummaryReponse> GetHandicapIndexSummary();
    }
}
