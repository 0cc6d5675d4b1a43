/*
 * Response envelope whose Course property holds a list of CourseSummary items.
 */
using MideNex.Shared.Models.Course;
using System.Collections.Generic;

namespace MideNex.Shared.Responses.CourseService
{
    public class GetCoursesResponse : BaseResponse
    {
        public List<CourseSummary> Course { get; set; }
    }
}
