/*
 * Webservice error with code 204, ErrorCode.ScoreCardNotFoundException, and a fixed message.
 */
using MideNex.Shared.Exceptions;

namespace MideNex.Shared.Exceptions.ScoreCard
{
	public class ScoreCardNotFoundException : WebserviceException
	{
		public ScoreCardNotFoundException()
            :base(204, "Scorecard not found")
		{
		}

	}
}
