/*
 * Response envelope that splits courses into four sequences: bookable and non-bookable, each with
 * a nearby variant. GetCoursesAsync returns it unchanged.
 */
using MideNex.Shared.Models.TeeTimes;
using System.Collections.Generic;

namespace MideNex.Shared.Responses.TeeTimesService
{
    public class GetCoursesResponse : BaseResponse
    {
        public IEnumerable<Course> Courses { get; set; }
        public IEnumerable<Course> NearbyCourses { get; set; }
        public IEnumerable<Course> NonBookableCourses { get; set; }
        public IEnumerable<Course> NonBookableNearbyCourses { get; set; }
    }
}
