/*
 * Response envelope that carries a City list; GetCitiesAsync returns only that list.
 */
using MideNex.Shared.Models.TeeTimes;
using System.Collections.Generic;

namespace MideNex.Shared.Responses.TeeTimesService
{
    public class GetCitiesResponse : BaseResponse
    {
        public List<City> City { get; set; }
    }
}
