using System.Collections.Generic;
using MideNex.GolfGo.Application.UseCases.Requests;
using MideNex.GolfGo.Domain.Entities.TeeTimes;
using MideNex.Shared.Domain;

namespace MideNex.GolfGo.Application.Contracts
{
    /// <summary>
    /// Fetches the tee times for a GetTeeTimesRequest as a list.
    /// </summary>
    public interface IGetTeeTimesUseCase : IAsyncRequestHandler<GetTeeTimesRequest, BaseResponse<List<TeeTime>>>
    {
    }
}
