using MideNex.Shared.Exceptions;

namespace MideNex.Shared
{
    /// <summary>
    /// Raised when the chosen username is already taken.
    /// </summary>
    public class UsernameInUseException : WebserviceException
    {
        public UsernameInUseException()
            : base((int)ErrorCode.UsernameInUse, "The username is already in use")
        { }
    }
}
