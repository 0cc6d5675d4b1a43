/*
 * Holds the course number whose loops GetLoopsOfCourseUseCase asks the booking service for; the
 * value is fixed after construction.
 */
using System.Collections.Generic;
using MideNex.Shared.Domain;
using MideNex.Shared.Models.TeeTimes;

namespace MideNex.GolfGo.Application.UseCases.Requests
{
    public class GetLoopsOfCourseRequest : IRequest<BaseResponse<IEnumerable<Loop>>>
    {
        public readonly int CourseNumber;

        public GetLoopsOfCourseRequest(int courseNumber)
        {
            CourseNumber = courseNumber;
        }
    }
}
