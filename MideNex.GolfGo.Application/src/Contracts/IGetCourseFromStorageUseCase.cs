using MideNex.GolfGo.Application.UseCases.Requests;
using MideNex.GolfGo.Domain.Entities;
using MideNex.Shared.Domain;

namespace MideNex.GolfGo.Application.Contracts
{
    /// <summary>
    /// Reads a course from storage for a GetCourseFromStorageRequest.
    /// </summary>
    public interface IGetCourseFromStorageUseCase : IAsyncRequestHandler<GetCourseFromStorageRequest, BaseResponse<Course>>
    {
    }
}
