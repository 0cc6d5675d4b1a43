/*
 * Exception for a reached registration limit, using the RegistrationLimitReachedException code and
 * a fixed message.
 */
using MideNex.Shared.Exceptions;

namespace MideNex.Shared
{
    public class RegistrationLimitReachedException : WebserviceException
    {
        public RegistrationLimitReachedException()
            : base((int)Shared.ErrorCode.RegistrationLimitReachedException, "Registration limit reached")
        { }
    }
}
