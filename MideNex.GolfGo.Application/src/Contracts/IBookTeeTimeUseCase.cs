using MideNex.GolfGo.Application.UseCases.Requests;
using MideNex.Shared.Domain;

namespace MideNex.GolfGo.Application.Contracts
{
    /// <summary>
    /// Books a tee time; the result comes back as one string.
    /// </summary>
    public interface IBookTeeTimeUseCase : IAsyncRequestHandler<BookTeeTimeRequest, BaseResponse<string>>
    {
    }
}
