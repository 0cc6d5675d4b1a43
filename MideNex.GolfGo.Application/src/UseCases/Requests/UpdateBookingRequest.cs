/*
 * Wraps the booking that UpdateBookingUseCase writes through the repository. Its declared result
 * is a plain BaseResponse with no payload.
 */
using MideNex.GolfGo.Application.UseCases;
using MideNex.GolfGo.Domain.Entitites.Booking;
using MideNex.Shared.Domain;

namespace MideNex.GolfGo.Application.UseCases.Requests
{
    public class UpdateBookingRequest : IRequest<BaseResponse>
    {
        public readonly Booking Booking; 

        public UpdateBookingRequest(Booking booking) =>
            Booking = booking;
    }
}
