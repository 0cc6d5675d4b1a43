/*
 * Login failure exception; the second constructor wraps a cause and leaves the message at its
 * default.
 */
using System;

namespace MideNex.Shared
{
	public class InvalidUsernameOrPasswordException : Exception
	{
		public InvalidUsernameOrPasswordException()
		    : base()
		{ }

		public InvalidUsernameOrPasswordException(Exception ex)
			: base(null, ex)
		{ }
	}
}
