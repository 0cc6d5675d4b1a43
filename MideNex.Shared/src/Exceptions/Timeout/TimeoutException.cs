/*
 * Webservice error with code 408, ErrorCode.Timeout, and a message the caller supplies; it is a
 * different type from System.TimeoutException.
 */
using MideNex.Shared.Exceptions;
using System;

namespace MideNex.Shared.Exceptions.Timeout
{
    public class TimeoutException : WebserviceException
    {
        public TimeoutException(string errorMessage) : base(408, errorMessage)
        {
        }

    }
}
