/*
 * Fetches the enhanced scoring-record image through the score card service and turns any failure
 * into a DataFlowException, so callers only see that one exception type. The public method
 * delegates to a private one, which fixes the request at default size, enhanced type and a decimal
 * argument of 2.0.
 */
using MideNex.Common.Attributes;
using MideNex.Shared.Domain.Contracts;
using MideNex.Shared.Interfaces.Services;
using MideNex.Shared.Responses;
using MideNex.Shared.Enums.Scores;
using MideNex.WHS.Domain.Contracts;
using MideNex.WHS.Domain.Entities;
using System;
using System.Threading.Tasks;

namespace MideNex.WHS.Infrastructure.Services
{
    [RegisterInterfaceAsLazySingleton]
    public class EnhancedDataflowService : IEnhancedDataflowService
    {
        private readonly IScoreCardService _scoreCardService;
        private readonly IStorageService _storage;

        public EnhancedDataflowService(IScoreCardService scoreCardService, IStorageService storage)
        {
            _scoreCardService = scoreCardService;
            _storage = storage;
        }

        public async Task<BinaryResponse> GetEnhancedDataflowImage()
        {
            try
            {
                // Awaiting with ConfigureAwait(false) lets the rest of the method run without
                // returning to the caller's synchronization context.
                return await GetEnhancedDataflowImageRemote().ConfigureAwait(false);
            }
            catch
            {
                // The caught exception is not passed on as an inner exception, so its details do
                // not reach the caller.
                throw new DataFlowException();
            }
        }

        private async Task<BinaryResponse> GetEnhancedDataflowImageRemote()
        {
            return await _scoreCardService.GetScoringRecordImageAsync(ImageSize.Default, ImageType.Enhanced, 2.0m)
                        .ConfigureAwait(false);
        }
    }
}
