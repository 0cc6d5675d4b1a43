/*
 * Response envelope with City and tee-time Course lists; GetCitiesAndCoursesAsync copies both into
 * a CitiesAndCourses model.
 */
using MideNex.Shared.Models.TeeTimes;
using System.Collections.Generic;

namespace MideNex.Shared.Responses.TeeTimesService
{
    public class GetCitiesAndCoursesResponse : BaseResponse
    {
        public List<City> City { get; set; }
        public List<Models.TeeTimes.Course> Course { get; set; }
    }
}
