/*
 * Carries the course number whose details GetCourseDetailsUseCase requests from the booking
 * service; the value is set only at construction.
 */
using MideNex.GolfGo.Domain.Entities;
using MideNex.Shared.Domain;

namespace MideNex.GolfGo.Application.UseCases.Requests
{
    public class GetCourseDetailsRequest : IRequest<BaseResponse<Course>>
    {
        public int CourseNumber { get; private set; }

        public GetCourseDetailsRequest(int courseNumber)
        {
            CourseNumber = courseNumber;
        }
    }
}
