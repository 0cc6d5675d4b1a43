/*
 * Contract for typed HTTP calls, where get, post, put and delete each return a BaseResponse
 * subtype and ParseResponse turns raw text into one.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using MideNex.Shared.Responses;

namespace MideNex.Shared.Interfaces
{
    public interface IApiHelper
    {
        /// <summary>
        /// Only MakeGet takes extra headers, and tokenRequired defaults to true on all four calls.
        /// </summary>
        Task<T> MakeGet<T>(string path, Dictionary<string, string> headers = null, Dictionary<string, string> parameters = null, bool tokenRequired = true) where T : BaseResponse;
        Task<T> MakePost<T>(string path, object content, Dictionary<string, string> parameters = null, bool tokenRequired = true) where T : BaseResponse;
        Task<T> MakePut<T>(string path, object content, Dictionary<string, string> parameters = null, bool tokenRequired = true) where T : BaseResponse;
        /// <summary>
        /// MakeDelete takes object-valued parameters, unlike the string maps the other calls use.
        /// </summary>
        Task<T> MakeDelete<T>(string path, Dictionary<string, object> parameters = null, bool tokenRequired = true) where T : BaseResponse;

        T ParseResponse<T>(string data) where T : BaseResponse;
    }
}
