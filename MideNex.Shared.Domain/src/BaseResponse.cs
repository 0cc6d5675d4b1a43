/*
 * Carries an operation's outcome: the parameterless constructor marks success, while the exception
 * constructor marks failure and copies the exception's message into Description.
 */
using MideNex.Shared.Domain;
using System;

namespace MideNex.Shared.Domain
{
    public class BaseResponse : IResponse
    {
        public bool Success { get; }
        public string Description { get; }
        public Exception Exception { get; }

        public BaseResponse()
        {
            Success = true;
        }

        public BaseResponse(Exception exception)
        {
            Success = false;
            Description = exception.Message;
            Exception = exception;
        }
    }

    public class BaseResponse<T> : BaseResponse
    {
        public T Result { get; }

        /// <summary>
        /// Implicitly chains to the parameterless base constructor, so a response built from a
        /// result always reports Success as true.
        /// </summary>
        public BaseResponse(T result)
        {
            Result = result;
        }

        public BaseResponse(Exception exception) : base(exception) { }
    }
}
