/*
 * Exception that pairs a message with an HTTP status code, which stays settable after
 * construction.
 */
using System;
using System.Net;

namespace MideNex.Shared.Exceptions
{
    public class HttpException : Exception
    {
        public HttpException(HttpStatusCode statusCode, string message) : base(message)
        {
            StatusCode = statusCode;
        }

        /// <summary>
        /// A null message makes Exception fall back to its own default text.
        /// </summary>
        public HttpException(HttpStatusCode statusCode) : this(statusCode, null)
        {
            
        }

        public HttpStatusCode StatusCode { get; set; }   
    }
}
