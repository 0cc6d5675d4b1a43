/*
 * Books a tee time in three steps. It first validates the request's booking with BookingValidator,
 * then fetches the member's profile through the users module's profile use case, then passes the
 * booking and profile to the booking service and wraps the returned string in a BaseResponse.
 * Validation must run first, so an invalid booking never reaches the profile lookup or the
 * service. Every exception, including the validation failure, is caught and returned as an error
 * BaseResponse instead of being thrown.
 */
#region

using System;
using System.Threading.Tasks;
using FluentValidation;
using MideNex.Common.Attributes;
using MideNex.GolfGo.Application.Contracts;
using MideNex.GolfGo.Application.UseCases.Requests;
using MideNex.GolfGo.Domain.Contracts.Services;
using MideNex.GolfGo.Domain.Entitites.Booking;
using MideNex.Shared.Domain;
using MideNex.Shared.Models;
using MideNex.Users.Application.Contracts;
using MideNex.Users.Application.Entities.Requests;

#endregion

namespace MideNex.GolfGo.Application.UseCases
{
    [RegisterInterfaceAsDynamic]
    public class BookTeeTimeUseCase : IBookTeeTimeUseCase
    {
        private IBookingService _bookingService;
        private IGetProfileUseCase _getProfileUseCase;

        public BookTeeTimeUseCase(IBookingService bookingService, IGetProfileUseCase getProfileUseCase)
        {
            _bookingService = bookingService;
            _getProfileUseCase = getProfileUseCase;
        }

        public async Task<BaseResponse<string>> Do(BookTeeTimeRequest message)
        {
            try
            {
                var validation = new BookingValidator().Validate(message.Booking);
                if (!validation.IsValid)
                {
                    // Only this fixed message leaves the method; the per-rule error codes that
                    // BookingValidator sets are not passed on.
                    throw new BookingException("Reserveringsgegevens incompleet of onjuist");
                }
                
                // The profile is looked up by both the member GUID and the numeric member id
                // carried in the request.
                var profile = await _getProfileUseCase.Do(new GetProfileRequest(message.MemberGuid, message.MemberId)).ConfigureAwait(false);

                // The service receives profile.Result, not the response wrapper around it.
                var data = await _bookingService.Book(message.Booking, profile.Result).ConfigureAwait(false);
                return new BaseResponse<string>(data);
            }
            catch (BookingException bce)
            {
                // BookingException has its own handler ahead of the general one, though both build
                // the response from the exception in the same way.
                return new BaseResponse<string>(bce);
            }
            catch (Exception e)
            {
                return new BaseResponse<string>(e);
            }
        }
    }
}
