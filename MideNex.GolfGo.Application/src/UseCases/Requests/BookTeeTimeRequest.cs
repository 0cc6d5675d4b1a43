/*
 * Carries the booking to validate and book, together with the member's GUID and numeric id.
 * BookTeeTimeUseCase uses both ids to look up the member's profile.
 */
#region

using System;
using MideNex.GolfGo.Domain.Entitites.Booking;
using MideNex.Shared.Domain;

#endregion

namespace MideNex.GolfGo.Application.UseCases.Requests
{
    public class BookTeeTimeRequest : IRequest<BaseResponse<string>>
    {
        public Booking Booking { get; private set; }
        public Guid MemberGuid { get; private set; }
        public int MemberId { get; private set; }

        public BookTeeTimeRequest(Booking booking, Guid memberGuid, int memberId)
        {
            Booking = booking;
            MemberGuid = memberGuid;
            MemberId = memberId;
        }
    }
}
