/*
 * Webservice error with code 666 and a fixed message; ErrorCode has no member with the value 666.
 */
namespace MideNex.Shared.Exceptions.ScoreCard
{
    public class IncompleteScoreCardException : WebserviceException
    {
        public IncompleteScoreCardException():
            base(666,"Incomplete scorecard")
        {

        }
    }
}
