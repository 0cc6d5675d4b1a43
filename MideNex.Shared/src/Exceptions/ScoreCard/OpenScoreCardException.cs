/*
 * Webservice error with code 202 that can also carry a card id in OpenScoreCardId, which stays 0
 * unless it is set.
 */
namespace MideNex.Shared.Exceptions.ScoreCard
{
	public class OpenScoreCardException : WebserviceException
	{
        public OpenScoreCardException()
            : base(202, "Open Score Card")
        {

        }

        public int OpenScoreCardId { get; set; }
	}
}
