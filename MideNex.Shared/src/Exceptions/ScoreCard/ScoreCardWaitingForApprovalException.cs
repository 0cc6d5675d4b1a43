/*
 * Webservice error with code 211, ErrorCode.ScoreCardWaitingForApproval, and a fixed message about
 * the pending card.
 */
using MideNex.Shared.Exceptions;

namespace MideNex.Shared.Exceptions.ScoreCard
{
	public class ScoreCardWaitingForApprovalException : WebserviceException
	{
        public ScoreCardWaitingForApprovalException() :
            base(211, "You have a scorecard waiting for approval")
        {

        }
    }
}
