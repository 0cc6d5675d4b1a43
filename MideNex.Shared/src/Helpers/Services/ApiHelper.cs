/*
 * Sends JSON requests to a gateway and turns the replies into BaseResponse objects, handling two
 * layers of credentials. Each Make* call raises download-started and builds a fresh HttpClient
 * from the gateway parameters. It then adds a session-token header when asked, a Bearer access
 * token taken from the cache or fetched with client credentials from /token, and app-version and
 * platform headers, and hands a send delegate to ExecuteApiCall. A 401 reply drops the cached
 * access token and repeats the same delegate once on a copied client with a new token. JSON bodies
 * go through ParseResponse, which checks the body's own success flag. Download-ended is raised
 * there on success, in ExecuteApiCall for binary replies, and in LogAndThrowException for failures
 * caught by a Make* method.
 */
using MideNex.Shared.Exceptions;
using MideNex.Shared.Exceptions.Forbidden;
using MideNex.Shared.Exceptions.Timeout;
using MideNex.Shared.Factories;
using MideNex.Shared.Helpers.Extensions;
using MideNex.Shared.Interfaces;
using MideNex.Shared.Models.WSO2;
using MideNex.Shared.Responses;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using System.Web;

namespace MideNex.Shared.Helpers.Services
{
    public class ApiHelper : IApiHelper
    {
        #region Constants

        /// <summary>
        /// Lifetime in seconds that triggers the skew in GetAuthorizationTokenAsync: only a token
        /// whose expires_in equals exactly 3600 is cached for less time than it claims.
        /// </summary>
        private const int DefaultTokenLifeTime = 3600;

        /// <summary>
        /// Seconds taken off such a token's cache time, so a 3600-second token becomes a
        /// 3300-second cache entry.
        /// </summary>
        private const int DefaultTokenSkew = 300;

        /// <summary>
        /// Single cache key for the gateway access token; instances that share the cache from
        /// CacheFactory read and replace the same entry.
        /// </summary>
        private const string AccessTokenKey = "AccessToken";

        #endregion

        #region Protected Fields

        protected ICache cache;

        /// <summary>
        /// Supplies the base address, consumer key and secret, timeout, app version and platform;
        /// the constructor rejects a blank base address, key or secret.
        /// </summary>
        protected IGatewayParameters gatewayParameters;

        #endregion

        #region Private Methods

        /// <summary>
        /// Builds a new client for one request; callers dispose it with using, which also disposes
        /// the handler passed in. Gzip and deflate replies are decompressed transparently, and
        /// Timeout is read as milliseconds, so 30000 gives 30 seconds; with no value the HttpClient
        /// default applies.
        /// </summary>
        private HttpClient GetHttpClient()
        {
            var handler = new HttpClientHandler { AutomaticDecompression = DecompressionMethods.Deflate | DecompressionMethods.GZip };

            var httpClient = new HttpClient(handler) { BaseAddress = new Uri(gatewayParameters.BaseUrl) };

            httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

            if (gatewayParameters.Timeout.HasValue)
            {
                httpClient.Timeout = TimeSpan.FromMilliseconds(gatewayParameters.Timeout.Value);
            }

            return httpClient;
        }
        #endregion
        #region Constructors
        /// <summary>
        /// Both dependencies come from factories, so those must be configured before construction;
        /// a blank base address, consumer key or consumer secret fails here with a plain Exception
        /// rather than on the first request.
        /// </summary>
        public ApiHelper()
        {
            cache = CacheFactory.Create();

            gatewayParameters = GatewayParameterFactory.Create();

            if (string.IsNullOrWhiteSpace(gatewayParameters.BaseUrl) || string.IsNullOrWhiteSpace(gatewayParameters.ConsumerKey) || string.IsNullOrWhiteSpace(gatewayParameters.ConsumerSecret))
            {
                throw new Exception("Please provide the correct parameters");
            }

            // DefaultSettings is process-wide: every JsonConvert call made without explicit
            // settings uses it, including the other helper's, and each new ApiHelper replaces it.
            JsonConvert.DefaultSettings = () => new JsonSerializerSettings //adjust default settings to use culture US so commas are avoided in amount/float field
            {
                Culture = new System.Globalization.CultureInfo("en-US")
            };
        }

        #endregion
        #region Methods
        /// <summary>
        /// headers go into the client's default request headers, so content headers such as
        /// Content-Type are rejected by HttpRequestHeaders.Add; parameters become a query string
        /// appended to path.
        /// </summary>
        public async Task<T> MakeGet<T>(string path, Dictionary<string, string> headers = null, Dictionary<string, string> parameters = null, bool tokenRequired = true) where T : BaseResponse
        {
            App.OnDownloadStarted(this, EventArgs.Empty);

            try
            {
                using (var httpClient = GetHttpClient())
                {
                    // The session token is set before the access token, so a missing session fails
                    // with ForbiddenException before any request to /token is made.
                    if (tokenRequired)
                    {
                        await SetTokenHeader(httpClient);
                    }

                    await SetAuthenticationHeader(httpClient).ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);

                    AddVersioningHeader(httpClient);

                    if (headers != null)
                    {
                        foreach (var header in headers)
                        {
                            httpClient.DefaultRequestHeaders.Add(header.Key, header.Value);
                        }
                    }

                    if (parameters != null)
                    {
                        // Keys and values are form-encoded, so a pair q = "a b&c" appends
                        // "?q=a+b%26c"; the "?" is added unconditionally, so path is expected to
                        // carry no query of its own.
                        path = path + "?" + string.Join("&", parameters.Select(param => HttpUtility.UrlEncode(param.Key) + "=" + HttpUtility.UrlEncode(param.Value)));
                    }

                    // A lambda rather than a finished request is passed, so that a 401 retry
                    // inside ExecuteApiCall can send the same request again on another client.
                    var response = await ExecuteApiCall<T>(client =>
                        GetAsync(client, path).ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait),
                        httpClient);

                    return response;
                }
            }
            catch (Exception ex)
            {
                // LogAndThrowException raises download-ended and returns either ex itself or a
                // TimeoutException for a connect failure; it does not throw, so this throw is what
                // propagates.
                throw LogAndThrowException(ex);
            }
        }

        /// <summary>
        /// Internal and virtual so that a derived class visible to this assembly can replace the
        /// actual GET; MakePut and MakeDelete call the client directly and have no such hook.
        /// </summary>
        internal virtual Task<HttpResponseMessage> GetAsync(HttpClient client, string path)
        {
            return client.GetAsync(path);
        }

        /// <summary>
        /// Executes POST request on the API path
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="path"></param>
        /// <param name="content"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public async Task<T> MakePost<T>(string path, object content, Dictionary<string, string> parameters = null, bool tokenRequired = true) where T : BaseResponse
        {
            App.OnDownloadStarted(this, EventArgs.Empty);

            // The body is built before the try block, so exceptions from serialization here do not
            // pass through LogAndThrowException.
            var httpContent = new StringContent(string.Empty);

            if (content != null)
            {
                var jsonResult = JsonConvert.SerializeObject(content);

                httpContent = new StringContent(jsonResult, Encoding.UTF8, "application/json");
            }
            else
            {
                //workaround for being able to add headers to {} messages 
                httpContent = new StringContent("{ }", Encoding.UTF8, "application/json");
            }

            // For POST, parameters are not a query string: each pair becomes a content header on
            // the body, and HttpContentHeaders.Add throws for names that are request-only headers.
            if (parameters != null)
            {
                foreach (var parameter in parameters)
                {
                    httpContent.Headers.Add(parameter.Key, parameter.Value);
                }
            }

            try
            {
                using (var httpClient = GetHttpClient())
                {
                    if (tokenRequired)
                    {
                        await SetTokenHeader(httpClient);
                    }

                    await SetAuthenticationHeader(httpClient).ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);

                    AddVersioningHeader(httpClient);

                    // CopyOf gives each send its own body built from httpContent, so the 401 retry
                    // in ExecuteApiCall can post the same bytes and headers a second time.
                    var response = await ExecuteApiCall<T>(client => PostAsync(client, path, CopyOf(httpContent)).ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait), httpClient);

                    return response;
                }
            }
            catch (Exception ex)
            {
                throw LogAndThrowException(ex);
            }
        }

        /// <summary>
        /// The same overridable hook as GetAsync, used for the POST sends, including the retry.
        /// </summary>
        internal virtual Task<HttpResponseMessage> PostAsync(HttpClient client, string path, HttpContent content)
        {
            return client.PostAsync(path, content);
        }

        /// <summary>
        /// Executes PUT request on the API path
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="path"></param>
        /// <param name="content"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public async Task<T> MakePut<T>(string path, object content, Dictionary<string, string> parameters = null, bool tokenRequired = true) where T : BaseResponse
        {
            App.OnDownloadStarted(this, EventArgs.Empty);

            try
            {
                // Unlike in MakePost, the body is built inside the try, so serialization errors
                // also pass through LogAndThrowException.
                var httpContent = new StringContent(string.Empty);

                if (content != null)
                {
                    var jsonResult = JsonConvert.SerializeObject(content);

                    httpContent = new StringContent(jsonResult, Encoding.UTF8, "application/json");
                }
                else
                {
                    //workaround for being able to add headers to {} messages 
                    httpContent = new StringContent("{ }", Encoding.UTF8, "application/json");
                }

                if (parameters != null)
                {
                    foreach (var parameter in parameters)
                    {
                        httpContent.Headers.Add(parameter.Key, parameter.Value);
                    }
                }

                using (var httpClient = GetHttpClient())
                {
                    if (tokenRequired)
                    {
                        await SetTokenHeader(httpClient);
                    }

                    await SetAuthenticationHeader(httpClient).ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);

                    AddVersioningHeader(httpClient);

                    // PutAsync is called on the client the delegate receives, so a retry goes out
                    // on the retry client with its new token.
                    var response = await ExecuteApiCall<T>(client =>
                        client.PutAsync(path, CopyOf(httpContent)).ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait),
                        httpClient);

                    return response;
                }
            }
            catch (Exception ex)
            {
                throw LogAndThrowException(ex);
            }
        }

        /// <summary>
        /// Executes DELETE request on the API path
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="path"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public async Task<T> MakeDelete<T>(string path, Dictionary<string, object> parameters = null, bool tokenRequired = true) where T : BaseResponse
        {
            App.OnDownloadStarted(this, EventArgs.Empty);

            try
            {
                using (var httpClient = GetHttpClient())
                {
                    if (tokenRequired)
                    {
                        await SetTokenHeader(httpClient);
                    }

                    await SetAuthenticationHeader(httpClient).ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);

                    AddVersioningHeader(httpClient);

                    // For DELETE, parameters become request headers, each value converted to text
                    // with Convert.ToString, so a null value is sent as an empty header and 5 as
                    // "5".
                    if (parameters != null)
                    {
                        foreach (var parameter in parameters)
                        {
                            httpClient.DefaultRequestHeaders.Add(parameter.Key, Convert.ToString(parameter.Value));
                        }
                    }

                    var response = await ExecuteApiCall<T>(client =>
                        client.DeleteAsync(path).ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait),
                        httpClient);

                    return response;
                }
            }
            catch (Exception ex)
            {
                throw LogAndThrowException(ex);
            }
        }

        /// <summary>
        /// Parse the response into the figure object, needed to wrap it in the T type.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="data"></param>
        /// <returns></returns>
        public T ParseResponse<T>(string data) where T : BaseResponse
        {
            // Public, and also called through GetResponse. It deserializes into T, treats a null
            // result or a body whose IsSuccess is false as a failure, and only on success raises
            // download-ended and keeps the raw text in Response.
            T parsedResonse;

            try
            {
                parsedResonse = JsonConvert.DeserializeObject<T>(data);
            }
            catch (Exception e)
            {
                LoggingHelper.Logger.Error(e, "ApiHelper", "ParseResponse", data);

                // The ParseException carries the raw data and the original exception, and the text
                // is logged as well.
                throw new ParseException($"Failed to deserialize response to {typeof(T)}", data, e);
            }

            if (parsedResonse == null)
            {
                throw new Exception("Data is null");
            }

            if (parsedResonse.IsSuccess == false)
            {
                // An invalid-session error code asks the session manager to log out before the
                // mapped exception is thrown; other codes only throw.
                if (parsedResonse.ErrorCode == (int)ErrorCode.InvalidSessionToken)
                {
                    SessionTokenManagerFactory.Create().RequestLogout();
                }

                // The exception type comes from ExceptionHelper's mapping of the response;
                // download-ended is not raised here but by the catch in the calling Make* method.
                throw ExceptionHelper.CreateException(parsedResonse);
            }

            // This is the success-path end event, so every successful JSON Make* call ends here
            // through GetResponse. A BinaryResponse never reaches this line; ExecuteApiCall raises
            // its end.
            App.OnDownloadEnded(this, EventArgs.Empty);
            parsedResonse.Response = data;
            return parsedResonse;
        }

        /// <summary>
        /// Only the immediate InnerException is inspected; a WebException nested deeper, or one
        /// with any other status, leaves ex returned unchanged. The replacement TimeoutException
        /// carries just its fixed message.
        /// </summary>
        private Exception LogAndThrowException(Exception ex)
        {
            // A connect failure is turned into TimeoutException and returned after raising
            // download-ended.
            if (ex.InnerException is WebException && ((WebException)ex.InnerException).Status == WebExceptionStatus.ConnectFailure)
            {
                App.OnDownloadEnded(this, EventArgs.Empty);
                return new MideNex.Shared.Exceptions.Timeout.TimeoutException("failed to get");
            }

            App.OnDownloadEnded(this, EventArgs.Empty);

            return ex;
        }

        /// <summary>
        /// Checks that the factory delegate is assigned before calling it. An unset factory or an
        /// empty token throws ForbiddenException; otherwise the token is URL-encoded into the
        /// header, so a space becomes "+".
        /// </summary>
        private async Task SetTokenHeader(HttpClient httpClient)
        {
            if (SessionTokenManagerFactory.Create != null)
            {
                var token = SessionTokenManagerFactory.Create().SessionToken;

                if (!string.IsNullOrEmpty(token))
                {
                    httpClient.DefaultRequestHeaders.Add("X-Parse-Session-Token", WebUtility.UrlEncode(token));

                    return;
                }
            }

            throw new ForbiddenException("Authorization token required but null or empty.");
        }

        private async Task SetAuthenticationHeader(HttpClient httpClient)
        {
            AccessToken accessToken = await cache.GetAsync<AccessToken>(AccessTokenKey).ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);

            // A null cached entry or an empty access_token leads to a fetch from /token, which
            // also stores the new token in the cache.
            if (string.IsNullOrEmpty(accessToken?.access_token))
            {
                LoggingHelper.Logger.Debug("Authorization token not in cache retrieving new token.");

                try
                {
                    accessToken = await GetAuthorizationTokenAsync().ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);
                }
                catch (WSO2TokenException w)
                {
                    // A second WSO2TokenException from this retry is not caught by the catch
                    // below, since a catch clause only handles exceptions from its own try block;
                    // it propagates unchanged.
                    LoggingHelper.Logger.Warning(w, "ApiHelper", "SetAuthenticationHeader", "Occurrence 1");

                    // The token could have failed because its lifetime may not be exactly the same as the default
                    // time in WSO2. Hence lets retry once.
                    accessToken = await GetAuthorizationTokenAsync().ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);
                }
                catch (Exception ex)
                {
                    LoggingHelper.Logger.Warning(ex, "ApiHelper", "SetAuthenticationHeader", "Occurrence 2");

                    throw;
                }
            }

            if (!string.IsNullOrEmpty(accessToken?.access_token))
            {
                // Assigning the Authorization property replaces any earlier value, which matters
                // on the retry client, whose headers were copied with the old Bearer token.
                httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", accessToken.access_token);
            }
            else
            {
                var exception = new WSO2TokenException("Could not retrieve WSO2 token.");
                LoggingHelper.Logger.Error(exception, "ApiHelper", "SetAuthenticationHeader", "Occurrence 3");
                throw exception;
            }
        }

        /// <summary>
        /// On a success status, T equal to exactly BinaryResponse gets the body as a stream, and
        /// any other T, subclasses of BinaryResponse included, is parsed as JSON. A 401 gets one
        /// retry; any other status throws HttpException carrying only the code, with no retry and
        /// no body parsing.
        /// </summary>
        private async Task<T> ExecuteApiCall<T>(Func<HttpClient, ConfiguredTaskAwaitable<HttpResponseMessage>> execute, HttpClient httpClient) where T : BaseResponse
        {
            var response = await execute.Invoke(httpClient);

            if (response.IsSuccessStatusCode)
            {
                if (typeof(T) == typeof(BinaryResponse))
                {
                    var binaryResult = await GetBinaryResponse<BinaryResponse>(response);
                    App.OnDownloadEnded(this, EventArgs.Empty);
                    return binaryResult as T;
                }

                return await GetResponse<T>(response);
            }
            else if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                // The retry client starts with copies of every default header of the first client,
                // including the session token, version and caller headers; the using disposes it
                // after the retry.
                using (var retryHttpClient = SetupRetryClient(httpClient))
                {
                    if (typeof(T) == typeof(BinaryResponse))
                    {
                        // The delegate is invoked again with the retry client. For MakePost and
                        // MakePut, it sends a new copy of the same body.
                        var httpResponse = await RetryUnauthorizedApiCall(retryHttpClient, execute);
                        var binaryResponse = await GetBinaryResponse<BinaryResponse>(httpResponse);
                        App.OnDownloadEnded(this, EventArgs.Empty);

                        return binaryResponse as T;
                    }

                    // A second failure of any kind throws from RetryUnauthorizedApiCall, so each
                    // call makes at most one retry.
                    var response2 = await RetryUnauthorizedApiCall(retryHttpClient, execute);
                    var response3 = await GetResponse<T>(response2);

                    return response3;
                }
            }
            else
            {
                throw new HttpException(response.StatusCode);
            }
        }

        /// <summary>
        /// Posts a client-credentials grant with Basic auth built from the consumer key and secret
        /// joined by ':' and passed through BaseEncoder.Base64Encode. A non-success status, an
        /// empty body or a null deserialization each logs and throws WSO2TokenException, which
        /// SetAuthenticationHeader retries once.
        /// </summary>
        private async Task<AccessToken> GetAuthorizationTokenAsync()
        {
            var token = BaseEncoder.Base64Encode(gatewayParameters.ConsumerKey + ":" + gatewayParameters.ConsumerSecret);

            using (var httpClient = GetHttpClient())
            {
                httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", token);

                var parameters = new[]
                {
                    new KeyValuePair<string, string>("grant_type", "client_credentials")
                };

                var encodedParameterString = new FormUrlEncodedContent(parameters);

                // The leading slash makes /token resolve from the host root, so a base address
                // whose path is /api/ still posts to /token, not to /api/token.
                HttpResponseMessage response = await httpClient.PostAsync("/token", encodedParameterString).ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);

                if (response.IsSuccessStatusCode)
                {
                    var resultString = await response.Content.ReadAsStringAsync().ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);

                    if (!string.IsNullOrWhiteSpace(resultString))
                    {
                        var accessTokenObject = JsonConvert.DeserializeObject<AccessToken>(resultString);

                        if (accessTokenObject == null)
                        {
                            var exception = new WSO2TokenException("Unable to retrieve token, content could not be deserialized. content " + resultString);
                            LoggingHelper.Logger.Error(exception, "ApiHelper", "GetAuthorizationTokenAsync", "Occurrence 1", resultString);
                            throw exception;
                        }

                        // Example: an expires_in of 3600 caches the token for 3300 seconds, while
                        // 1800 or 7200 is cached for its full value.
                        var secondsLeft = accessTokenObject.expires_in;
                        if (secondsLeft == DefaultTokenLifeTime)
                        {
                            // To prevent us getting a cached expired token we remove the token skew from default token
                            secondsLeft -= DefaultTokenSkew;
                        }
                        // The cache expiry, not the token itself, decides when
                        // SetAuthenticationHeader next fetches a token.
                        await cache.SetAsync(AccessTokenKey, accessTokenObject, TimeSpan.FromSeconds(secondsLeft));
                        return accessTokenObject;
                    }
                    else
                    {
                        var exception = new WSO2TokenException("Unable to retrieve token, no content was retrieved.");
                        LoggingHelper.Logger.Error(exception, "ApiHelper", "GetAuthorizationTokenAsync", "Occurrence 2");
                        throw exception;
                    }
                }
                else
                {
                    var exception = new WSO2TokenException($"Unable to retrieve token, StatusCode: {response.StatusCode} ReasonPhrase: {response.ReasonPhrase}");
                    LoggingHelper.Logger.Error(exception, "ApiHelper", "GetAuthorizationTokenAsync", "Occurrence 3", response.StatusCode.ToString(), response.ReasonPhrase);
                    throw exception;
                }
            }
        }

        /// <summary>
        /// Whitespace-only bodies fail before parsing with a plain Exception; otherwise
        /// ParseResponse does the checks and raises download-ended.
        /// </summary>
        private async Task<T> GetResponse<T>(HttpResponseMessage response) where T : BaseResponse
        {
            var responseString = await response.Content.ReadAsStringAsync().ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);

            if (string.IsNullOrWhiteSpace(responseString))
            {
                throw new Exception("Data is null");
            }

            return ParseResponse<T>(responseString);
        }

        /// <summary>
        /// Data receives the content stream from ReadAsStreamAsync; no bytes are read here, so
        /// reading is left to whoever uses Data.
        /// </summary>
        private async Task<T> GetBinaryResponse<T>(HttpResponseMessage response) where T : BinaryResponse, new()
        {
            var responseBytes = await response.Content.ReadAsStreamAsync();

            var responseObject = new T { Data = responseBytes };

            return responseObject;
        }

        private async Task<HttpResponseMessage> RetryUnauthorizedApiCall(HttpClient retryHttpClient, Func<HttpClient, ConfiguredTaskAwaitable<HttpResponseMessage>> execute)
        {
            // Removing the cached token before SetAuthenticationHeader forces a fresh fetch from
            // /token instead of reusing the token the server just refused.
            LoggingHelper.Logger.Debug("Unauthorized exception, retrying with new credentials.");

            // Logged in user unauthorized throws a HttpException which is propagated to this. If we can
            // retry with new token then we might be authenticated.
            await cache.RemoveAsync<AccessToken>(AccessTokenKey);

            await SetAuthenticationHeader(retryHttpClient).ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);

            var response = await execute.Invoke(retryHttpClient);

            if (!response.IsSuccessStatusCode)
            {
                // Unlike the first-attempt HttpException, this one's message adds the reason
                // phrase and the status.
                throw new HttpException(response.StatusCode, $"Error executing request, reason:{response.ReasonPhrase}, status:{response.StatusCode}");
            }

            return response;
        }

        private HttpClient SetupRetryClient(HttpClient httpClient)
        {
            var retryHttpClient = GetHttpClient();
            foreach (var header in httpClient.DefaultRequestHeaders)
            {
                // Header values are copied as whole lists, so a header with several values keeps
                // all of them.
                retryHttpClient.DefaultRequestHeaders.Add(header.Key, header.Value);
            }

            return retryHttpClient;
        }

        /// <summary>
        /// A copy of a request body for one send: a runtime may dispose the content it has sent,
        /// and a 401 retry sends the body again.
        /// </summary>
        private static HttpContent CopyOf(HttpContent content)
        {
            // Reads the whole body synchronously without disposing the source, so the same content
            // can be copied again for the retry. Headers are copied without validation, so
            // Content-Type and the caller's content headers come across unchanged.
            var copy = new ByteArrayContent(content.ReadAsByteArrayAsync().GetAwaiter().GetResult());
            foreach (var header in content.Headers)
            {
                copy.Headers.TryAddWithoutValidation(header.Key, header.Value);
            }

            return copy;
        }

        private void AddVersioningHeader(HttpClient httpClient)
        {
            // Adds two headers to each client: the app version as text and Platform cast to int,
            // so a platform value of 2 is sent as "2".
            httpClient.DefaultRequestHeaders.Add("X-Golf-App-Version", gatewayParameters.AppVersion.ToString());
            httpClient.DefaultRequestHeaders.Add("X-Golf-Platform", ((int)gatewayParameters.Platform).ToString());
        }

        #endregion
    }
}
