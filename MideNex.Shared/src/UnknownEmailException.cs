/*
 * Exception for an email address the service does not know, with the UnknownEmail code.
 */
using MideNex.Shared.Exceptions;

namespace MideNex.Shared
{

    public class UnknownEmailException : WebserviceException
    {
        public UnknownEmailException()
            : base((int)Shared.ErrorCode.UnknownEmail, "Email account not known")
        { }
    }
}
