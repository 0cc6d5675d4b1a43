/*
 * Exception for an email address already in use, with the EmailAlreadyExists code and a fixed
 * message.
 */
using MideNex.Shared.Exceptions;

namespace MideNex.Shared
{
    public class EmailAlreadyExistsException : WebserviceException
    {
        public EmailAlreadyExistsException()
            : base((int)Shared.ErrorCode.EmailAlreadyExists, "Email already exists")
        { }
    }
}
