/*
 * Turns a failed service response into a typed WebserviceException by casting the response's
 * integer ErrorCode to the ErrorCode enum and matching it against the known codes. The exception
 * is returned, not thrown, so the caller decides when to throw it. Known codes produce dedicated
 * exception types with their own fixed messages, so the server's ErrorMessage is dropped. It is
 * kept only for Forbidden, Timeout and codes with no case.
 */
using MideNex.Shared.Exceptions;
using MideNex.Shared.Exceptions.Account;
using MideNex.Shared.Exceptions.Forbidden;
using MideNex.Shared.Exceptions.ScoreCard;
using MideNex.Shared.Exceptions.Timeout;
using MideNex.Shared.Responses;

namespace MideNex.Shared
{
    public static class ExceptionHelper
    {
        /// <summary>
        /// A null responseObject fails on the first read with a NullReferenceException.
        /// </summary>
        public static WebserviceException CreateException<T>(T responseObject) where T : BaseResponse
        {
            int errorCode = responseObject.ErrorCode;
            string errorMessage = responseObject.ErrorMessage;

            // This cast never fails; an integer with no matching enum member just matches no case
            // and reaches default.
            var exceptionToThrow = (ErrorCode)errorCode;

            switch (exceptionToThrow)
            {
                case ErrorCode.AccountAlreadyExists:
                    return new AccountAlreadyExistsException();
                case ErrorCode.MemberDoesNotExist:
                    return new MemberDoesNotExistException();
                case ErrorCode.InvalidScoreCardDate:
                    return new InvalidScoreCardDateException();
                case ErrorCode.RegistrationLimitReachedException:
                    return new RegistrationLimitReachedException();
                case ErrorCode.PasswordResetTokenUnknown:
                    return new PasswordResetTokenUnknownException();
                case ErrorCode.ScoreCardNotFoundException:
                    return new ScoreCardNotFoundException();
                case ErrorCode.OpenScoreCard:
				    var openScoreCardException = new OpenScoreCardException();
                    // Only a CreateScoreCardResponse carries the open score card's id. For any
                    // other response type the as-cast gives null, and OpenScoreCardId keeps its
                    // default.
                    var createScoreCardResponse = responseObject as Responses.ScoreCardService.CreateScoreCardResponse;
                    if (createScoreCardResponse != null)	
                    {
                        openScoreCardException.OpenScoreCardId = createScoreCardResponse.ScoreCardId;	
                    }
						return openScoreCardException;
                case ErrorCode.TooManyNineHolesScoreCards:
                    return new TooManyNineHolesScoreCardsException();
                case ErrorCode.ScoreCardWaitingForApproval:
                    return new ScoreCardWaitingForApprovalException();
                case ErrorCode.UnknownEmail:
                    return new UnknownEmailException();
                case ErrorCode.EmailAlreadyExists:
                    return new EmailAlreadyExistsException();
                case ErrorCode.Forbidden:
                    return new ForbiddenException(errorMessage);
                case ErrorCode.Timeout:
                    return new TimeoutException(errorMessage);
                // A code with no case here keeps both the server's code and its message.
                default:
                    return new WebserviceException(errorCode, errorMessage);
            }
        }
    }
}
