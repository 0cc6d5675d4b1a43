/*
 * Common result envelope that every response class here extends; members are virtual so subclasses
 * can derive them.
 */
using MideNex.Shared.Exceptions;

namespace MideNex.Shared.Responses
{
    public class BaseResponse
    {
        public virtual bool IsSuccess { get; set; }

        public virtual int ErrorCode { get; set; }

        public virtual string ErrorMessage { get; set; }

        public virtual string Response { get; set; }
    }
}
