// Stands in for MvvmCross (core): the exception types.
using System;

namespace MvvmCross.Exceptions
{
    /// <summary>
    /// Only message and inner-exception constructors exist here; MvvmCross also has overloads that
    /// format the message from arguments.
    /// </summary>
    public class MvxException : Exception
    {
        public MvxException(string message) : base(message)
        {
        }

        public MvxException(Exception innerException, string message) : base(message, innerException)
        {
        }
    }

    public class MvxIoCResolveException : MvxException
    {
        public MvxIoCResolveException(string message) : base(message)
        {
        }

        public MvxIoCResolveException(Exception innerException, string message) : base(innerException, message)
        {
        }
    }
}
