using MideNex.GolfGo.Application.UseCases.Requests;
using MideNex.GolfGo.Domain.Entitites.Booking;
using MideNex.Shared.Domain;

namespace MideNex.GolfGo.Application.Contracts
{
    /// <summary>
    /// Fetches one booking for a GetBookingRequest, wrapped in BaseResponse.
    /// </summary>
    public interface IGetBookingUseCase : IAsyncRequestHandler<GetBookingRequest, BaseResponse<Booking>>
    {
    }
}
