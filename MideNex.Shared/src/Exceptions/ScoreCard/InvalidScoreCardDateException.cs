/*
 * Webservice error with code 207, ErrorCode.InvalidScoreCardDate, whose message says the card date
 * comes before the last card date.
 */
using MideNex.Shared.Exceptions;

namespace MideNex.Shared.Exceptions.ScoreCard
{
	public class InvalidScoreCardDateException : WebserviceException
	{
        public InvalidScoreCardDateException() :
            base(207, "Input Score Card date is before last score card date")
        {

        }
    }
}
