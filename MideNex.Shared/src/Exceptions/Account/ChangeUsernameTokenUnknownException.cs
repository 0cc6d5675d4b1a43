/*
 * Webservice error for an unknown change-username token, raised with code 1101, the value of
 * ErrorCode.InvalidToken.
 */
namespace MideNex.Shared.Exceptions.Account
{
    public class ChangeUsernameTokenUnknownException : WebserviceException
    {
        public ChangeUsernameTokenUnknownException() : this(null)
        {
        }
        public ChangeUsernameTokenUnknownException(string errorMessage)
            : base(1101, errorMessage)
        {
        }

    }
}
