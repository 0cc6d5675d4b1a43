/*
 * Exception that keeps an error code and message in its own properties; nothing is passed to the
 * base Exception, so its Message stays the default.
 */
using System;

namespace MideNex.Shared
{
    public class AuthenticationException : Exception
    {
        public AuthenticationException(int errorCode, string errorMessage)
        {
            ErrorCode = errorCode;
            ErrorMessage = errorMessage;
        }

        public int ErrorCode { get; set; }
        public string ErrorMessage { get; set; }
    }
}
