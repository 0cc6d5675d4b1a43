/*
 * Response envelope that adds a single CourseInformation model under CourseInfo.
 */
using MideNex.Shared.Models.Course;

namespace MideNex.Shared.Responses.CourseService
{
    public class GetCourseInformationResponse : BaseResponse
    {
        public CourseInformation CourseInfo { get; set; }
    }
}
