/*
 * Response envelope that adds the list of Country models returned by the call.
 */
using MideNex.Shared.Models.Course;
using System.Collections.Generic;

namespace MideNex.Shared.Responses.CourseService
{
    public class GetCountriesResponse : BaseResponse
    {
        public List<Country> Countries { get; set; }
    }
}
