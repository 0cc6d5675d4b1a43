/*
 * Contract for typed HTTP get, post, put and delete calls, each with an elevated flag, plus
 * separate steps to validate a response and to set the authentication header.
 */
using MideNex.Shared.Responses.AccountService.Parse;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace MideNex.Shared.Interfaces
{
    public interface IParseHelper
    {
        /// <summary>
        /// The BaseResponse constraint here comes through the Responses.AccountService.Parse
        /// import, while IApiHelper imports MideNex.Shared.Responses.
        /// </summary>
        Task<T> MakeGet<T>(string path, Dictionary<string, string> parameters = null, bool elevated = false) where T : BaseResponse;
        Task<T> MakePost<T>(string path, object content, Dictionary<string, string> parameters = null, bool elevated = false) where T : BaseResponse;
        Task<T> MakePut<T>(string path, object content, Dictionary<string, string> parameters = null, bool elevated = false) where T : BaseResponse;
        Task<T> MakeDelete<T>(string path, Dictionary<string, string> parameters = null, bool elevated = false) where T : BaseResponse;
        void ValidateHttpResponse(HttpResponseMessage response);
        void SetAuthenticationHeader(bool elevated = false);
    }
}
