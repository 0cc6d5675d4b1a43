/*
 * Implements IForeignScoreCardManager by passing each foreign scorecard creation request straight
 * to the injected IScoreCardService and returning that service's response as is.
 */
using MideNex.Common.Attributes;
using MideNex.ForeignScorecard.Application.Contracts;
using MideNex.Shared.Interfaces.Services;
using MideNex.Shared.Models.ScoreCard;
using MideNex.Shared.Responses.ScoreCardService;
using System.Threading.Tasks;

namespace MideNex.ForeignScorecard.Infrastructure.Services
{
    [RegisterInterfaceAsDynamicAttribute]
    public class ForeignScoreCardManager : IForeignScoreCardManager
    {
        private readonly IScoreCardService _scoreCardService;

        public ForeignScoreCardManager(IScoreCardService scoreCardService)
        {
            _scoreCardService = scoreCardService;
        }

        public async Task<CreateForeignScoreCardResponse> CreateForeignScoreCard(ForeignScoreCard scoreCard)
        {
            // ConfigureAwait(false) lets the continuation run without returning to the captured
            // synchronization context, and the result is passed on without any checks.
            return await _scoreCardService.CreateForeignScoreCard(scoreCard).ConfigureAwait(false);
        }
    }
}
