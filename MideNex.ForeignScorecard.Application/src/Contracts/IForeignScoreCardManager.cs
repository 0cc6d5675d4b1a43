/*
 * Declares the async contract the submit use case calls to create a foreign score card.
 */
using MideNex.Shared.Models.ScoreCard;
using System.Threading.Tasks;
using MideNex.Shared.Responses.ScoreCardService;

namespace MideNex.ForeignScorecard.Application.Contracts
{
    public interface IForeignScoreCardManager
    {
        Task<CreateForeignScoreCardResponse> CreateForeignScoreCard(ForeignScoreCard scoreCard);
    }
}
