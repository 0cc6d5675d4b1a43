/*
 * Webservice error for an invalid login token, with code 1101 and a fixed message.
 */
namespace MideNex.Shared.Exceptions.Account
{
	public class InvalidLoginTokenException : WebserviceException
	{
        public InvalidLoginTokenException() 
            : base(1101, "Invalid token")
        {
        
        }
    }
}
