/*
 * Webservice error with code 208, ErrorCode.TooManyNineHolesScoreCards, whose message states a
 * limit of two scorecards a day.
 */
using MideNex.Shared.Exceptions;

namespace MideNex.Shared.Exceptions.ScoreCard
{
	public class TooManyNineHolesScoreCardsException : WebserviceException
	{
        public TooManyNineHolesScoreCardsException()
            :base(208, "You can't play more than two scorecards in one day")
        {

        }

    }
}
