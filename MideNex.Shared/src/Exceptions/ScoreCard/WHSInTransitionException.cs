/*
 * Webservice error with code 409, ErrorCode.WHSInTransition, and a fixed message.
 */
using MideNex.Shared.Exceptions;

namespace MideNex.Shared.Exceptions.ScoreCard
{
	public class WHSInTransitionException : WebserviceException
	{
		public WHSInTransitionException()
			: base(409, "We are in transition to World Handicap System")
		{
		}
	}
}
