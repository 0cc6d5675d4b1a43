/*
 * Exception that keeps a response string in Response next to its message and an optional inner
 * exception; the two-argument form passes a null inner exception.
 */
using System;

namespace MideNex.Shared.Exceptions
{
    public class ParseException : Exception
    {
        public ParseException(string message, string response)
            : this(message, response, null)
        {
        }

        public ParseException(string message, string response, Exception innerException)
            : base(message, innerException)
        {
            this.Response = response;
        }

        public string Response { get; set; }
    }
}
