/*
 * Searches players through the injected user service using a GetUsersRequest, returning a
 * BaseResponse that holds either the resulting sequence or the caught exception.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using MideNex.Common.Attributes;
using MideNex.Shared.Domain;
using MideNex.Shared.Domain.Entities;
using MideNex.Users.Application.Contracts;
using MideNex.Users.Application.Entities.Requests;
using MideNex.Users.Domain.Contracts;
namespace MideNex.Users.Application.Entities
{

    [RegisterInterfaceAsDynamic]
    public class GetUsersUseCase : IGetUsersUseCase
    {
        private readonly IUserService _userService;

        public GetUsersUseCase(IUserService userService)
        {
            _userService = userService;
        }

        public async Task<BaseResponse<IEnumerable<Player>>> Do(GetUsersRequest message)
        {

            try
            {
                // Member id goes first and the search term second; the term is passed on
                // unchanged, so null or empty values reach the service as-is.
                var response = await _userService.GetUsers(message.MemberId, message.SearchTerm).ConfigureAwait(false);
                return new BaseResponse<IEnumerable<Player>>(response);
            }
            catch (System.Exception ex)
            {
                // Every exception from the service call or request access is turned into an error
                // response.
                return new BaseResponse<IEnumerable<Player>>(ex);
            }

        }

    }
}
