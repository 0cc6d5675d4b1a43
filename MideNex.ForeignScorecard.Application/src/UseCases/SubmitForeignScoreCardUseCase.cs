/*
 * Submits a foreign score card in two steps: a local validator checks the card, then the injected
 * manager creates it. If local validation fails, the use case returns a validation exception at
 * once and does not call the manager. If the manager throws a WebserviceException, its error code
 * is mapped to a failure on the Par or Stableford field and returned with the code. Either way the
 * caller gets a BaseResponse instead of that exception.
 */
using MideNex.Common.Attributes;
using MideNex.ForeignScorecard.Application.Contracts;
using MideNex.ForeignScorecard.Application.UseCases.Requests;
using MideNex.ForeignScorecard.Domain.Entities;
using MideNex.Shared.Domain;
using MideNex.Shared.Exceptions;
using MideNex.Shared.Models.ScoreCard;
using MideNex.Shared.Responses.ScoreCardService;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MideNex.ForeignScorecard.Application.UseCases
{
    [RegisterInterfaceAsDynamic]
    public class SubmitForeignScoreCardUseCase : ISubmitForeignScoreCardUseCase
    {
        private readonly IForeignScoreCardManager _foreignScoreCardManager;

        public SubmitForeignScoreCardUseCase(IForeignScoreCardManager foreignScoreCardManager)
        {
            _foreignScoreCardManager = foreignScoreCardManager;
        }

        public async Task<BaseResponse<CreateForeignScoreCardResponse>> Do(SubmitForeignScoreCardRequest message)
        {
            // Only WebserviceException is caught, so an exception from the validator or any other
            // exception from the manager reaches the caller.
            try
            {
                //The first validation is used for verifying the dto
                ForeignScoreCardValidator foreignScoreCardValidator = new ForeignScoreCardValidator();
                var validationResult = foreignScoreCardValidator.Validate(message.ForeignScoreCard);
                if (!validationResult.IsValid)
                    return new BaseResponse<CreateForeignScoreCardResponse>(new ForeignCardValidationException(validationResult.Errors));

                return new BaseResponse<CreateForeignScoreCardResponse>(await _foreignScoreCardManager.CreateForeignScoreCard(message.ForeignScoreCard).ConfigureAwait(false));
            }
            catch (WebserviceException webserviceException)
            {
                //Validation on the record
                List<FluentValidation.Results.ValidationFailure> validationFailures = new List<FluentValidation.Results.ValidationFailure>();
                // An error code of zero skips mapping, so the returned exception carries an empty
                // failure list.
                if (webserviceException.ErrorCode != 0)
                {
                    if (webserviceException.ErrorCode == (int)Shared.ErrorCode.InvalidParForNumberOfHoles) //936 Kaartdetail is niet in overeenstemming met de coursespec.(zie high,low en totaal),Par),
                    {
                        // The failure message is empty, so only the property name tells the caller
                        // which field was rejected.
                        validationFailures.Add(new FluentValidation.Results.ValidationFailure(nameof(ForeignScoreCard.Par), string.Empty));
                    }
                    else if (webserviceException.ErrorCode == (int)Shared.ErrorCode.WrongAmountOfStablefordForNumberOfHoles) //937 Stableford is foutief
                    {
                        validationFailures.Add(new FluentValidation.Results.ValidationFailure(nameof(ForeignScoreCard.Stableford), string.Empty));

                    }
                }
                // Any other non-zero code also gives an empty list, which leaves the error code as
                // the only detail.
                return new BaseResponse<CreateForeignScoreCardResponse>(new ForeignCardValidationException(validationFailures, webserviceException.ErrorCode));

            }
        }
    }
}
