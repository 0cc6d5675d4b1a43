/*
 * Carries a binary Stream; Response throws only when read as BinaryResponse, not as BaseResponse.
 */
using System.IO;

namespace MideNex.Shared.Responses
{
    public class BinaryResponse : BaseResponse
    {
        public new string Response => throw new System.Exception("binary object");

        public Stream Data { get; set; }
    }
}
