/*
 * Handler contract from GetProfileRequest to a BaseResponse of Profile; it adds no members.
 */
using MideNex.Shared.Domain;
using MideNex.Shared.Models;
using MideNex.Users.Application.Entities.Requests;

namespace MideNex.Users.Application.Contracts
{
    public interface IGetProfileUseCase : IAsyncRequestHandler<GetProfileRequest, BaseResponse<Profile>>
    {
    }
}
