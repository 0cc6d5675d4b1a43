/*
 * Handler contract from GetUsersRequest to a BaseResponse holding a sequence of Player; it adds no
 * members.
 */
using System.Collections.Generic;
using MideNex.Shared.Domain;
using MideNex.Shared.Domain.Entities;
using MideNex.Users.Application.Entities.Requests;

namespace MideNex.Users.Application.Contracts
{
    public interface IGetUsersUseCase : IAsyncRequestHandler<GetUsersRequest, BaseResponse<IEnumerable<Player>>>
    {
    }
}
