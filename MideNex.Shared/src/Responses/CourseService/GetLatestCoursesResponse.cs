/*
 * Same shape as GetCoursesResponse: Course holds a list of CourseSummary items.
 */
using MideNex.Shared.Models.Course;
using System.Collections.Generic;

namespace MideNex.Shared.Responses.CourseService
{

    public class GetLatestCoursesResponse : BaseResponse
    {
        public List<CourseSummary> Course { get; set; }
    }
}
