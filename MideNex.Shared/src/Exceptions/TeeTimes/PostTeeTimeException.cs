/*
 * Exception for a failed tee time post; each constructor passes its code, message and optional
 * inner exception straight to WebserviceException.
 */
using System;

namespace MideNex.Shared.Exceptions.TeeTimes
{
    public class PostTeeTimeException : WebserviceException
    {
        /// <summary>
        /// Takes the typed ErrorCode rather than the raw int the other constructors accept.
        /// </summary>
        public PostTeeTimeException(ErrorCode code, string message) : base(code, message)
        {

        }

        public PostTeeTimeException(int code, string message) : base(code, message)
        {

        }

        public PostTeeTimeException(int code, string message, Exception innerException) : base(code, message, innerException)
        {
        }
    }
}
