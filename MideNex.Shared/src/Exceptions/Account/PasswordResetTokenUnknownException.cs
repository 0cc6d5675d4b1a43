/*
 * Webservice error with code 119, ErrorCode.PasswordResetTokenUnknown; the parameterless
 * constructor passes a null message.
 */
namespace MideNex.Shared.Exceptions.Account
{
    public class PasswordResetTokenUnknownException : WebserviceException
    {
        public PasswordResetTokenUnknownException() : this(null)
        {
        }
        public PasswordResetTokenUnknownException(string errorMessage)
            : base(119, errorMessage)
        {
        }
            
    }
}
