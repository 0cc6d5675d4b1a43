/*
 * Looks up a booking by member id through the booking repository and returns it in a BaseResponse.
 * A null result is turned into a BookingException. As a result, a missing booking and any
 * repository failure both come back as an error response built from the exception, not as a thrown
 * exception.
 */
#region

using System;
using System.Threading.Tasks;
using MideNex.Common.Attributes;
using MideNex.GolfGo.Application.Contracts;
using MideNex.GolfGo.Application.UseCases.Requests;
using MideNex.GolfGo.Domain.Contracts.Repositories;
using MideNex.GolfGo.Domain.Entitites.Booking;
using MideNex.Shared.Domain;

#endregion

namespace MideNex.GolfGo.Application.UseCases
{
    [RegisterInterfaceAsDynamic]
    public class GetBookingUseCase : IGetBookingUseCase
    {
        private readonly IBookingRepository _bookingRepository;

        public GetBookingUseCase(IBookingRepository bookingRepository)
        {
            _bookingRepository = bookingRepository;
        }

        public async Task<BaseResponse<Booking>> Do(GetBookingRequest message)
        {
            try
            {
                var bookingPlayer = await _bookingRepository.GetBooking(message.MemberId).ConfigureAwait(false);

                if (bookingPlayer == null)
                { 
                    // Throwing here sends the not-found case through the same catch as repository
                    // errors.
                    throw new BookingException("no booking found");
                }

                return new BaseResponse<Booking>(bookingPlayer);
            }
            catch(Exception e)
            {
                return new BaseResponse<Booking>(e);
            }
        }
    }
}
