/*
 * Exception for a failed tee time retrieval, carrying a numeric code and message.
 */
using System;

namespace MideNex.Shared.Exceptions.TeeTimes
{
    public class TeeTimesRetrievalException : WebserviceException
    {
        public TeeTimesRetrievalException(int code, string message) : base(code, message)
        {
        }

        /// <summary>
        /// Keeps the underlying failure as InnerException so its stack trace survives.
        /// </summary>
        public TeeTimesRetrievalException(int code, string message, Exception innerException) : base(code, message, innerException)
        {
        }
    }
}
