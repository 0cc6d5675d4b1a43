/*
 * Exception for an account that already exists, carrying the AccountAlreadyExists code and a fixed
 * message.
 */
using MideNex.Shared.Exceptions;

namespace MideNex.Shared
{
    public class AccountAlreadyExistsException : WebserviceException
    {
        public AccountAlreadyExistsException()
            : base((int)Shared.ErrorCode.AccountAlreadyExists, "Account already exists")
        { }
    }
}
