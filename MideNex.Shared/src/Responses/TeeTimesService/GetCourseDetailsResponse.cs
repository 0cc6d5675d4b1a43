/*
 * Response envelope with a Course and a separate Loops list, which GetCourseDetailsAsync attaches
 * to that course.
 */
using System.Collections.Generic;
using MideNex.Shared.Models.TeeTimes;

namespace MideNex.Shared.Responses.TeeTimesService
{
    public class GetCourseDetailsResponse : BaseResponse
    {
        public Course Course { get; set; }
        public List<Loop> Loops { get; set; }
    }
}
