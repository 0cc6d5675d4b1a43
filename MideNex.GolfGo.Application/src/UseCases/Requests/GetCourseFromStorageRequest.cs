/*
 * Carries no data and only declares BaseResponse<Course> as its result type.
 */
using MideNex.GolfGo.Domain.Entities;
using MideNex.Shared.Domain;

namespace MideNex.GolfGo.Application.UseCases.Requests
{
    public class GetCourseFromStorageRequest : IRequest<BaseResponse<Course>>
    {
    }
}
