using System.Collections.Generic;
using MideNex.GolfGo.Application.UseCases.Requests;
using MideNex.GolfGo.Domain.Entities;
using MideNex.Shared.Domain;

namespace MideNex.GolfGo.Application.Contracts
{
    /// <summary>
    /// Fetches a list of courses for a GetCoursesRequest.
    /// </summary>
    public interface IGetCoursesUseCase : IAsyncRequestHandler<GetCoursesRequest, BaseResponse<List<Course>>>
    {
    }
}
