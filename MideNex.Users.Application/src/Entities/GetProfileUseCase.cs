/*
 * Fetches one member's profile through the injected user service and wraps the outcome in a
 * BaseResponse<Profile>. Do hands the request's guid and id to the service, so failures come back
 * as data rather than as thrown exceptions.
 */
using System.Threading.Tasks;
using MideNex.Common.Attributes;
using MideNex.Shared.Domain;
using MideNex.Shared.Models;
using MideNex.Users.Application.Contracts;
using MideNex.Users.Application.Entities.Requests;
using MideNex.Users.Domain.Contracts;

namespace MideNex.Users.Application.Entities
{

    [RegisterInterfaceAsDynamic]
    public class GetProfileUseCase : IGetProfileUseCase
    {
        private readonly IUserService _userService;

        public GetProfileUseCase(IUserService userService)
        {
            _userService = userService;
        }

        public async Task<BaseResponse<Profile>> Do(GetProfileRequest message)
        {

            try
            {
                var response = await _userService.GetProfile(message.MemberGuid, message.MemberId).ConfigureAwait(false);
                return new BaseResponse<Profile>(response);
            }
            catch (System.Exception ex)
            {
                // Any exception, including a NullReferenceException from a null message, becomes
                // an error response instead of propagating to the caller.
                return new BaseResponse<Profile>(ex);
            }

        }

    }
}
