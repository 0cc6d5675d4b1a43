/*
 * Response with a home course plus other courses.
 */
using System.Collections.Generic;
using MideNex.Shared.Models.Course;

namespace MideNex.Shared.Responses.CourseService
{
    public class GetMyCoursesResponse : BaseResponse
    {
        public MyCourse HomeCourse { get; set; }

        /// <summary>
        /// Starts empty, so reading it never gives null unless null is assigned; Json.NET adds into
        /// this existing list.
        /// </summary>
        public List<MyCourse> OtherCourses { get; set; } = new List<MyCourse>();
    }
}
