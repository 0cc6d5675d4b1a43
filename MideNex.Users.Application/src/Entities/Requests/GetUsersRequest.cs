/*
 * Immutable request for GetUsersUseCase; readonly fields fix the member id and search term once
 * constructed.
 */
using System.Collections.Generic;
using MideNex.Shared.Domain;
using MideNex.Shared.Domain.Entities;

namespace MideNex.Users.Application.Entities.Requests
{
    public class GetUsersRequest : IRequest<BaseResponse<IEnumerable<Player>>>
    {
        
        public readonly string SearchTerm;
        public readonly int MemberId;
        
        /// <summary>
        /// No validation happens here, so a null or empty search term is stored as given.
        /// </summary>
        public GetUsersRequest(int memberId, string searchTerm)
        {
            SearchTerm = searchTerm;
            MemberId = memberId;
        }
    }
}
