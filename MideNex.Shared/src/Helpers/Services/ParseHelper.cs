/*
 * Calls a REST backend with a fixed application id and API key and parses its JSON replies into
 * BaseResponse objects. The constructor validates the identity parameters and creates one
 * HttpClient per instance from HttpClientFactory, installing a decompressing default when none is
 * set. Each Make* call then clears and re-adds the key headers on that shared client, sends,
 * checks the status with ValidateHttpResponse and hands a non-blank body to ParseResponse.
 * Download-started is raised on entry, and download-ended either in ParseResponse on success or in
 * the catch blocks on failure. A 401 forces a login through the optional login service but is not
 * retried.
 */
using MideNex.Shared.Exceptions;
using MideNex.Shared.Exceptions.Timeout;
using MideNex.Shared.Factories;
using MideNex.Shared.Interfaces;
using MideNex.Shared.Responses.AccountService.Parse;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace MideNex.Shared.Helpers.Services
{
    /// <summary>
    /// Parse Base class to implement services from ParsService
    /// </summary>
    public class ParseHelper : IParseHelper
    {
        #region Fields

        /// <summary>
        /// Holds ApiBaseUri, ApiKey and ApplicationId; all three must be non-blank, or the
        /// constructor throws.
        /// </summary>
        protected IIdentityManagerParameters identityParameters;

        /// <summary>
        /// Set only when LoginManagerFactory.GetOrCreate is assigned, so it may stay null and is
        /// used through ?.
        /// </summary>
        protected ILogin loginService;

        protected ILogger logService;

        /// <summary>
        /// HttpClient used for calling API
        /// </summary>
        protected HttpClient HttpClient;

        #endregion

        #region Constructors

        /// <summary>
        /// An error from any step, including the parameter check, is logged through logService and
        /// rethrown.
        /// </summary>
        public ParseHelper()
        {
            try
            {
                logService = LoggingFactory.Create();

                identityParameters = IdentityManagerParameterFactory.Create();

                if (LoginManagerFactory.GetOrCreate != null)
                {
                    loginService = LoginManagerFactory.GetOrCreate();
                }

                if (string.IsNullOrWhiteSpace(identityParameters.ApiBaseUri) || string.IsNullOrWhiteSpace(identityParameters.ApiKey) || string.IsNullOrWhiteSpace(identityParameters.ApplicationId))
                {
                    throw new Exception("Please provide the correct identityParameters");
                }

                // The default factory is installed process-wide and only when none exists, so a
                // factory assigned earlier elsewhere takes precedence over it.
                if (HttpClientFactory.Create == null)
                {
                    HttpClientFactory.Create = () =>
                    {
                        var handler = new HttpClientHandler { AutomaticDecompression = DecompressionMethods.Deflate | DecompressionMethods.GZip };

                        return new HttpClient(handler);
                    };
                }

                HttpClient = HttpClientFactory.Create();

                // BaseAddress is set after creation on whatever client the factory returns.
                HttpClient.BaseAddress = new Uri(identityParameters.ApiBaseUri);
            }
            catch (Exception ex)
            {
                logService.Error(ex, "ParseHelper (ctor)");

                throw ex;
            }
        }

        #endregion

        #region Public Methods

        #region Http Methods

        /// <summary>
        /// Executes GET request on the API path
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="path"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public async Task<T> MakeGet<T>(string path, Dictionary<string, string> parameters = null, bool elevated = false) where T : BaseResponse
        {
            App.OnDownloadStarted(this, EventArgs.Empty);

            try
            {
                // Clears every default header first, so request headers left by an earlier MakePut
                // or MakeDelete on this instance are dropped; concurrent calls on one instance
                // share these headers.
                SetAuthenticationHeader(elevated);

                var url = string.Empty;

                if (parameters != null)
                {
                    // Example: a dictionary with limit = "10" and q = "a b" appends
                    // "?limit=10&q=a+b" to path.
                    url = "?" + string.Join("&", parameters.Select(kvp => WebUtility.UrlEncode(kvp.Key) + "=" + WebUtility.UrlEncode(kvp.Value)));
                }

                var response = await HttpClient.GetAsync(path + url).ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);

                // Throws HttpException for a non-success status, after the 401 login prompt; the
                // body is not read in that case.
                ValidateHttpResponse(response);

                var responseString = await response.Content.ReadAsStringAsync().ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);

                if (!string.IsNullOrWhiteSpace(responseString))
                {
                    return ParseResponse<T>(responseString);
                }

                throw new Exception("Data is null");
            }
            catch (HttpRequestException ex)
            {
                // Try to find if this is a timeout and throw new exception
                WebException webException = ex.InnerException as WebException;

                if (webException != null)
                {
                    // A connect failure raises download-ended and becomes TimeoutException.
                    if (webException.Status == WebExceptionStatus.ConnectFailure)
                    {
                        App.OnDownloadEnded(this, EventArgs.Empty);

                        throw new MideNex.Shared.Exceptions.Timeout.TimeoutException("failed to get");
                    }
                }


                // Other request failures raise download-ended and rethrow the original without
                // logging, unlike the general catch below.
                App.OnDownloadEnded(this, EventArgs.Empty);

                throw;
            }
            catch (Exception ex)
            {
                // Reached for HTTP errors, empty bodies and parse failures; each is logged with
                // the path and rethrown after download-ended.
                LoggingHelper.Logger.Error(ex, "ParseHelper", "MakeGet", path);

                App.OnDownloadEnded(this, EventArgs.Empty);

                throw ex;
            }
        }

        /// <summary>
        /// Executes POST request on the API path
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="path"></param>
        /// <param name="content"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public async Task<T> MakePost<T>(string path, object content, Dictionary<string, string> parameters = null, bool elevated = false) where T : BaseResponse
        {
            App.OnDownloadStarted(this, EventArgs.Empty);

            try
            {
                SetAuthenticationHeader(elevated);

                // Without content the body stays an empty StringContent with StringContent's
                // default text/plain type, rather than the "{ }" JSON body ApiHelper sends.
                var httpContent = new StringContent(string.Empty);

                if (content != null)
                {
                    string jsonResult = JsonConvert.SerializeObject(content);

                    // StringContent defaults to text/plain; the next line replaces that with
                    // application/json, which carries no charset.
                    httpContent = new StringContent(jsonResult);

                    httpContent.Headers.ContentType = new MediaTypeHeaderValue("application/json");
                }

                // POST parameters become content headers on the body, while PUT and DELETE put
                // theirs on the client's default headers instead.
                if (parameters != null)
                {
                    foreach (var parameter in parameters)
                    {
                        httpContent.Headers.Add(parameter.Key, parameter.Value);
                    }
                }

                var response = await HttpClient.PostAsync(path, httpContent).ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);

                ValidateHttpResponse(response);

                var responseString = await response.Content.ReadAsStringAsync().ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);

                if (!string.IsNullOrWhiteSpace(responseString))
                {
                    return ParseResponse<T>(responseString);
                }

                throw new Exception("Data is null");
            }
            catch (Exception ex)
            {
                LoggingHelper.Logger.Error(ex, "ParseHelper", "MakePost", path);

                App.OnDownloadEnded(this, EventArgs.Empty);

                throw ex;
            }
        }

        /// <summary>
        /// Executes PUT request on the API path
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="path"></param>
        /// <param name="content"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public async Task<T> MakePut<T>(string path, object content, Dictionary<string, string> parameters = null, bool elevated = false) where T : BaseResponse
        {
            App.OnDownloadStarted(this, EventArgs.Empty);

            try
            {
                SetAuthenticationHeader(elevated);

                if (parameters != null)
                {
                    foreach (var parameter in parameters)
                    {
                        // These headers stay on the shared client until the next call's
                        // SetAuthenticationHeader clears them.
                        HttpClient.DefaultRequestHeaders.Add(parameter.Key, parameter.Value);
                    }
                }

                var httpContent = new StringContent(string.Empty);

                if (content != null)
                {
                    string jsonResult = JsonConvert.SerializeObject(content);

                    httpContent = new StringContent(jsonResult);

                    httpContent.Headers.ContentType = new MediaTypeHeaderValue("application/json");
                }

                var response = await HttpClient.PutAsync(path, httpContent).ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);

                ValidateHttpResponse(response);

                var responseString = await response.Content.ReadAsStringAsync().ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);

                if (!string.IsNullOrWhiteSpace(responseString))
                {
                    return ParseResponse<T>(responseString);
                }

                throw new Exception("Data is null");
            }
            catch (Exception ex)
            {
                LoggingHelper.Logger.Error(ex, "ParseHelper", "MakePut", path);

                App.OnDownloadEnded(this, EventArgs.Empty);

                throw ex;
            }
        }

        /// <summary>
        /// Executes DELETE request on the API path
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="path"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public async Task<T> MakeDelete<T>(string path, Dictionary<string, string> parameters = null, bool elevated = false) where T : BaseResponse
        {
            App.OnDownloadStarted(this, EventArgs.Empty);

            try
            {
                SetAuthenticationHeader(elevated);

                if (parameters != null)
                {
                    foreach (var parameter in parameters)
                    {
                        // As in MakePut, these are request headers on the shared client, cleared
                        // only by the next call.
                        HttpClient.DefaultRequestHeaders.Add(parameter.Key, parameter.Value);
                    }
                }

                var response = await HttpClient.DeleteAsync(path).ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);

                ValidateHttpResponse(response);

                var responseString = await response.Content.ReadAsStringAsync().ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);

                if (!string.IsNullOrWhiteSpace(responseString))
                {
                    return ParseResponse<T>(responseString);
                }

                throw new Exception("Data is null");
            }
            catch (Exception ex)
            {
                LoggingHelper.Logger.Error(ex, "ParseHelper", "MakeDelete", path);

                App.OnDownloadEnded(this, EventArgs.Empty);

                throw ex;
            }
        }

        /// <summary>
        /// Validates the HttpResponse if its success, throws class specific Exceptions
        /// </summary>
        /// <param name="response"></param>
        public void ValidateHttpResponse(HttpResponseMessage response)
        {
            // Any non-success status throws; a 401 additionally asks the login service, when one
            // exists, to force a login before the throw.
            if (!response.IsSuccessStatusCode)
            {
                //Probalby due to expired sessiontoken, 
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    loginService?.ForceLogin();
                }

                throw new HttpException(response.StatusCode);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Checks only that the JSON deserializes to a non-null T. Unlike ApiHelper.ParseResponse,
        /// it does not inspect IsSuccess or error codes, so failure is judged by the HTTP status
        /// alone.
        /// </summary>
        private T ParseResponse<T>(string data) where T : BaseResponse
        {
            T parsedResonse;

            try
            {
                parsedResonse = JsonConvert.DeserializeObject<T>(data);
            }
            catch (Exception e)
            {
                LoggingHelper.Logger.Error(e, "ParseHelper", "ParseResponse", data);

                // Only the message and the raw data go into this ParseException.
                throw new ParseException($"Failed to deserialize response to {typeof(T)}", data);
            }

            if (parsedResonse == null)
            {
                    throw new Exception("Data is null");
            }

            App.OnDownloadEnded(this, EventArgs.Empty);
            parsedResonse.Response = data;
            return parsedResonse;
        }

        /// <summary>
        /// Public, so callers can reset the shared client's headers directly; only the application
        /// id and API key headers are added.
        /// </summary>
        public void SetAuthenticationHeader(bool elevated = false)
        {
            // Clear headers
            HttpClient.DefaultRequestHeaders.Clear();

            HttpClient.DefaultRequestHeaders.Add("X-Parse-Application-Id", identityParameters.ApplicationId);
            HttpClient.DefaultRequestHeaders.Add("X-Parse-REST-API-Key", identityParameters.ApiKey);
        }

        #endregion

        #endregion
    }
}
