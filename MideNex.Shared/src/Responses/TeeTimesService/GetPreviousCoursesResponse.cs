/*
 * Response envelope with a Courses sequence, which GetPreviousCoursesAsync returns whole without
 * checking it.
 */
using MideNex.Shared.Models.TeeTimes;
using System.Collections.Generic;

namespace MideNex.Shared.Responses.TeeTimesService
{
    public class GetPreviousCoursesResponse : BaseResponse
    {
        public IEnumerable<Course> Courses { get; set; }
    }
}
