/*
 * Saves the request's booking through the booking repository's StoreBooking and returns an empty
 * BaseResponse on success. No validation runs, so the booking is stored exactly as given. Any
 * exception is caught and returned as an error response.
 */
using System;
using System.Threading.Tasks;
using MideNex.Common.Attributes;
using MideNex.GolfGo.Application.Contracts;
using MideNex.GolfGo.Application.UseCases.Requests;
using MideNex.GolfGo.Domain.Contracts.Repositories;
using MideNex.GolfGo.Domain.Entitites.Booking;
using MideNex.Shared.Domain;
using MideNex.Users.Application.Contracts;

namespace MideNex.GolfGo.Application.UseCases
{
    [RegisterInterfaceAsDynamic]
    public class UpdateBookingUseCase : IUpdateBookingUseCase
    {
        private readonly IBookingRepository _bookingRepository;
        private readonly IGetProfileUseCase _getProfileUseCase;

        public UpdateBookingUseCase(IBookingRepository bookingRepository, IGetProfileUseCase getProfileUseCase)
        {
            _bookingRepository = bookingRepository;
            _getProfileUseCase = getProfileUseCase;
        }

        public async Task<BaseResponse> Do(UpdateBookingRequest message)
        {
            try
            {
                await _bookingRepository.StoreBooking(message.Booking).ConfigureAwait(false);
                return new BaseResponse();
            }
            catch (Exception e)
            {
                // The error is built as BaseResponse<Booking> but returned through the non-generic
                // BaseResponse return type, so the caller sees a plain BaseResponse.
                return new BaseResponse<Booking>(e);
            }
        }
    }
}
