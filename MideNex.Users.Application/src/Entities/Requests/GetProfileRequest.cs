/*
 * Immutable request carrying the guid and integer id that GetProfileUseCase forwards to the user
 * service; private setters fix both at construction.
 */
using MideNex.Shared.Domain;
using MideNex.Shared.Models;

namespace MideNex.Users.Application.Entities.Requests
{
    public class GetProfileRequest : IRequest<BaseResponse<Profile>>
    {

        public int MemberId { get; private set; }
        public System.Guid MemberGuid { get; private set; }

        public GetProfileRequest(System.Guid memberGuid, int memberId)
        {
            MemberGuid = memberGuid;
            MemberId = memberId;
        }
    }
}
