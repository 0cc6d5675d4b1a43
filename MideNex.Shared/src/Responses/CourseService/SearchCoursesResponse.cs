/*
 * Response holding the list of course search results.
 */
using System.Collections.Generic;
using MideNex.Shared.Models.Course;

namespace MideNex.Shared.Responses.CourseService
{

    public class SearchCoursesResponse : BaseResponse
    {
        public List<SearchCourseResult> Courses { get; set; }
    }
}
