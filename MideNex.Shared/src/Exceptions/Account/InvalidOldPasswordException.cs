/*
 * Webservice error with code 122, ErrorCode.InvalidOldPassword, and a fixed message.
 */
namespace MideNex.Shared.Exceptions.Account
{
	public class InvalidOldPasswordException : WebserviceException
	{
        public InvalidOldPasswordException()
            : base(122, "Invalid old password")
        {
        }
    }
}
