/*
 * Identifies, by numeric member id, whose booking GetBookingUseCase loads from the repository.
 */
using MideNex.GolfGo.Domain.Entitites.Booking;
using MideNex.Shared.Domain;

namespace MideNex.GolfGo.Application.UseCases.Requests
{
    public class GetBookingRequest : IRequest<BaseResponse<Booking>>
    {
        public readonly int MemberId;

        public GetBookingRequest(int memberId) =>
            MemberId = memberId;
    }
}
