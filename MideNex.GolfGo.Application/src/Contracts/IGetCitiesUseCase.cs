using System.Collections.Generic;
using MideNex.GolfGo.Application.UseCases.Requests;
using MideNex.Shared.Domain;
using MideNex.Shared.Models.TeeTimes;

namespace MideNex.GolfGo.Application.Contracts
{
    /// <summary>
    /// Fetches the list of cities for a GetCitiesRequest.
    /// </summary>
    public interface IGetCitiesUseCase : IAsyncRequestHandler<GetCitiesRequest, BaseResponse<List<City>>>
    {
    }
}
