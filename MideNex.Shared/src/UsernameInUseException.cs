/*
 * Exception for a taken username. It reuses the EmailAlreadyExists code, so ExceptionHelper never
 * builds it from a response.
 */
using MideNex.Shared.Exceptions;

namespace MideNex.Shared
{
    public class UsernameInUseException : WebserviceException
    {
        public UsernameInUseException()
            : base((int)Shared.ErrorCode.EmailAlreadyExists, "The username is already in use")
        { }
    }
}
