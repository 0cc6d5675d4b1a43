/*
 * Exception for a member that does not exist, with the MemberDoesNotExist code and a fixed
 * message.
 */
using MideNex.Shared.Exceptions;

namespace MideNex.Shared
{
    public class MemberDoesNotExistException : WebserviceException
    {
        public MemberDoesNotExistException()
            : base((int)Shared.ErrorCode.MemberDoesNotExist, "Member does not exist")
        { }
    }
}
