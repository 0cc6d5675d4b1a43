/*
 * Wraps a single Course and declares BaseResponse<Course> as its response type.
 */
using MideNex.GolfGo.Domain.Entities;
using MideNex.Shared.Domain;

namespace MideNex.GolfGo.Application.UseCases.Requests
{
    public class StoreCourseRequest : IRequest<BaseResponse<Course>>
    {
        public readonly Course Course;
        public StoreCourseRequest(Course course) =>
            Course = course;
    }
}
