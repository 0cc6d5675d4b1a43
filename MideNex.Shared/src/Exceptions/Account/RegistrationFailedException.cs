/*
 * Exception for a failed user registration, carrying a numeric error code and a default message.
 */
namespace MideNex.Shared.Exceptions.Account
{
    public class RegistrationFailedException : WebserviceException
    {
        public RegistrationFailedException(int errorCode, string message = "Could not register user.") : base(errorCode, message)
        {
        }
    }
}
