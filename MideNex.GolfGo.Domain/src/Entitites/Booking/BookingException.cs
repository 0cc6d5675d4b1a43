/*
 * Exception for broken booking rules, with an optional numeric error code; after the message-only
 * constructor ErrorCode stays 0.
 */
using System;

namespace MideNex.GolfGo.Domain.Entitites.Booking
{
    public class BookingException:Exception
    {
        public BookingException(string message):base(message)
        { 
        }

        public int ErrorCode { get; private set; }

        public BookingException(string message, int errorCode):this(message)
        {
            this.ErrorCode = errorCode;
        }
    }
}
