/*
 * Response envelope that adds a single course model as Course.
 */
using MideNex.Shared.Models.Course;

namespace MideNex.Shared.Responses.CourseService
{
    public class GetCourseResponse : BaseResponse
    {
        public Models.Course.Course Course { get; set; }
    }
}
