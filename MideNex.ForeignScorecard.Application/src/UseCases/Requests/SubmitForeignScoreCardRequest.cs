/*
 * Wraps a foreign score card as the request message for the submit use case.
 */
using MideNex.Shared.Domain;
using MideNex.Shared.Models.ScoreCard;
using MideNex.Shared.Responses.ScoreCardService;

namespace MideNex.ForeignScorecard.Application.UseCases.Requests
{
    public class SubmitForeignScoreCardRequest : IRequest<BaseResponse<CreateForeignScoreCardResponse>>
    {
        /// <summary>
        /// Set only by the constructor, which does no null check.
        /// </summary>
        public ForeignScoreCard ForeignScoreCard { get; private set; }

        public SubmitForeignScoreCardRequest(ForeignScoreCard foreignScoreCard)
        {
            this.ForeignScoreCard = foreignScoreCard;
        }
    }
}
