/*
 * Base exception for service errors, made of an integer code and a message. The ErrorCode-enum
 * constructor and the int constructor both chain to the one that also takes an inner exception.
 */
using System;

namespace MideNex.Shared.Exceptions
{
    public class WebserviceException : Exception
    {
        public WebserviceException(ErrorCode errorCode, string errorMessage) : this((int)errorCode, errorMessage)
        {

        }

        public WebserviceException(int errorCode, string errorMessage)
            : this(errorCode, errorMessage, null)
        {
  
        }

        public WebserviceException(int errorCode, string errorMessage, Exception innerException)
            : base(errorMessage, innerException)
        {
            // The code is stored as an int, so values that have no ErrorCode member, such as 666,
            // can still be carried.
            this.ErrorCode = errorCode;
            this.ErrorMessage = errorMessage;
        }

        public int ErrorCode { get; set; }
        public string ErrorMessage { get; set; }
    }
}
