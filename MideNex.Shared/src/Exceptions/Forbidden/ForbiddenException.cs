/*
 * Webservice error with code 403, ErrorCode.Forbidden, and a message the caller supplies.
 */
using MideNex.Shared.Exceptions;

namespace MideNex.Shared.Exceptions.Forbidden
{
	public class ForbiddenException : WebserviceException
	{
		public ForbiddenException(string errorMessage)
            : base(403, errorMessage)
		{
		}
	}
}
