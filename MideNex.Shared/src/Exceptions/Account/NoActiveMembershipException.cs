/*
 * Webservice error with code 108, ErrorCode.NoActiveMemberShip, and a fixed message.
 */
namespace MideNex.Shared.Exceptions.Account
{
	public class NoActiveMembershipException : WebserviceException
	{
		public NoActiveMembershipException()
			: base(108, "NoActiveMembership")
		{
		}
	}
}
