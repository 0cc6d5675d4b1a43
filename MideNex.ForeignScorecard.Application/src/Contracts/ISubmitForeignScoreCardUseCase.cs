using MideNex.ForeignScorecard.Application.UseCases.Requests;
using MideNex.Shared.Domain;
using MideNex.Shared.Responses.ScoreCardService;

namespace MideNex.ForeignScorecard.Application.Contracts
{
    /// <summary>
    /// Submits a foreign scorecard; the answer wraps a CreateForeignScoreCardResponse.
    /// </summary>
    public interface ISubmitForeignScoreCardUseCase : IAsyncRequestHandler<SubmitForeignScoreCardRequest, BaseResponse<CreateForeignScoreCardResponse>>
    {
    }
}
