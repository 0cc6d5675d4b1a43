/*
 * Response envelope that returns a FlightNumber string for a posted tee-time booking.
 */
namespace MideNex.Shared.Responses.TeeTimesService
{
    public class PostTeeTimeResponse : BaseResponse
    {
        public string FlightNumber { get; set; }
    }
}
