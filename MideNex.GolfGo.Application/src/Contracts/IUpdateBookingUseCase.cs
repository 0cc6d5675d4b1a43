using MideNex.GolfGo.Application.UseCases.Requests;
using MideNex.Shared.Domain;

namespace MideNex.GolfGo.Application.Contracts
{
    /// <summary>
    /// Updates a booking; the non-generic BaseResponse carries no payload.
    /// </summary>
    public interface IUpdateBookingUseCase : IAsyncRequestHandler<UpdateBookingRequest, BaseResponse>
    {
    }
}
