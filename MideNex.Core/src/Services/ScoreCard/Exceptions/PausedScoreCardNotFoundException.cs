/*
 * Declares an Exception subclass whose three constructors pass an optional message and inner
 * exception straight to the base class.
 */
using System;

namespace MideNex.Services.ScoreCard.Exceptions
{
    public class PausedScoreCardNotFoundException : Exception
    {
        public PausedScoreCardNotFoundException() { }
        public PausedScoreCardNotFoundException(string message) : base(message) { }
        public PausedScoreCardNotFoundException(string message, Exception innerException) : base(message, innerException) { }
    }
}
