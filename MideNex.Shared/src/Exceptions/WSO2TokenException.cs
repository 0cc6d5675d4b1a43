/*
 * Exception for failures getting a WSO2 token; it derives from Exception directly, so it carries
 * no error code.
 */
using System;

namespace MideNex.Shared.Exceptions
{
    public class WSO2TokenException : Exception
    {
        public WSO2TokenException(string message) : base(message)
        {
        }

        public WSO2TokenException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
