/*
 * Response envelope whose TeeTimes sequence is all that GetTeeTimesAsync passes back.
 */
using MideNex.Shared.Models.TeeTimes;
using System.Collections.Generic;

namespace MideNex.Shared.Responses.TeeTimesService
{
    public class GetTeeTimeResponse : BaseResponse
    {
        public IEnumerable<TeeTime> TeeTimes { get; set; }
    }
}
