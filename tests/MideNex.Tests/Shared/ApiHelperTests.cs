/*
 * Unit tests for the API helper's token handling, retries, headers and errors, run against a small
 * local HTTP server. The constructor points the helper's factories at an in-memory cache, a
 * session fake and the server. It also routes each request: "/token" goes to _tokenReply with a
 * running call count, and every other path goes to _apiReply with the Authorization header it
 * carried. Tests swap these two reply functions to script failures, then check the recorded
 * requests, the cache and the exceptions. ParseResponse and ExceptionHelper are called directly,
 * without the server.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using MideNex.Shared;
using MideNex.Shared.Exceptions;
using MideNex.Shared.Exceptions.Account;
using MideNex.Shared.Exceptions.Forbidden;
using MideNex.Shared.Exceptions.ScoreCard;
using MideNex.Shared.Factories;
using MideNex.Shared.Helpers.Services;
using MideNex.Shared.Interfaces;
using MideNex.Shared.Models.WSO2;
using MideNex.Shared.Responses;
using MideNex.Shared.Responses.ScoreCardService;
using Xunit;

namespace MideNex.Tests.Shared
{
    public class ApiHelperTests : IDisposable
    {
        private readonly TinyServer _server = new TinyServer();
        private readonly FakeCache _cache = new FakeCache();
        private readonly FakeSession _session = new FakeSession();
        /// <summary>
        /// Counts token requests. The routing increments it before calling _tokenReply, so the
        /// first fetch sees 1 and gets "tok1".
        /// </summary>
        private int _tokenCalls;
        private Func<int, (int, string)> _tokenReply = n => (200, "{\"access_token\":\"tok" + n + "\",\"expires_in\":3600}");
        /// <summary>
        /// The default reply accepts any bearer with a success body. Tests replace it to answer per
        /// token.
        /// </summary>
        private Func<string, (int, string)> _apiReply = bearer => (200, "{\"IsSuccess\":true}");

        public ApiHelperTests()
        {
            QuietFactories.Set();
            // The same instances are returned every time, so tests can preset and inspect the
            // token cache and the session around a call.
            CacheFactory.Create = () => _cache;
            SessionTokenManagerFactory.Create = () => _session;
            GatewayParameterFactory.Create = () => new GatewayParameters { BaseUrl = _server.Url, ConsumerKey = "key", ConsumerSecret = "secret", AppVersion = 7, Platform = MideNex.Shared.Constants.Constants.Platforms.Web };
            _server.Reply = r => r.Url.AbsolutePath == "/token" ? _tokenReply(++_tokenCalls) : _apiReply(r.Headers["Authorization"]);
        }

        public void Dispose() => _server.Dispose();

        private Task<BaseResponse> Get(bool tokenRequired = false) => new ApiHelper().MakeGet<BaseResponse>("api/x", tokenRequired: tokenRequired);

        /// <summary>
        /// Authorization headers of the API requests in order, leaving out token fetches, so a
        /// retry shows up as a second entry.
        /// </summary>
        private List<string> ApiBearers() => _server.Requests.Where(r => r.Path != "/token").Select(r => r.Headers["Authorization"]).ToList();

        [Theory]
        [InlineData(3600, 3300)]
        [InlineData(1800, 1800)]
        public async Task A_fetched_token_is_cached_for_its_lifetime_less_the_skew_only_at_the_default_lifetime(int expiresIn, int cachedSeconds)
        {
            // With 3600 seconds the cached lifetime is 3600 - 300 = 3300. With 1800 it stays 1800,
            // so the cut applies only to the 3600 value.
            _tokenReply = n => (200, "{\"access_token\":\"tok1\",\"expires_in\":" + expiresIn + "}");

            await Get();

            Assert.Equal(TimeSpan.FromSeconds(cachedSeconds), _cache.Durations["AccessToken"]);
            Assert.Equal(new[] { "Bearer tok1" }, ApiBearers());
        }

        [Fact]
        public async Task A_cached_token_is_sent_without_fetching_a_new_one()
        {
            // A token already in the cache under "AccessToken" must be used as it is. A call count
            // of zero shows that no fetch took place.
            await _cache.SetAsync("AccessToken", new AccessToken { access_token = "cached" }, TimeSpan.FromMinutes(1));

            await Get();

            Assert.Equal(0, _tokenCalls);
            Assert.Equal(new[] { "Bearer cached" }, ApiBearers());
        }

        [Fact]
        public async Task A_401_drops_the_cached_token_and_retries_once_with_a_new_one()
        {
            await _cache.SetAsync("AccessToken", new AccessToken { access_token = "old" }, TimeSpan.FromMinutes(1));
            // Only the cached token is refused. After the 401 the helper must fetch tok1, retry
            // with it and store it in place of the old token.
            _apiReply = bearer => bearer == "Bearer old" ? (401, "") : (200, "{\"IsSuccess\":true}");

            var response = await Get();

            Assert.True(response.IsSuccess);
            Assert.Equal(new[] { "Bearer old", "Bearer tok1" }, ApiBearers());
            Assert.Equal("tok1", (await _cache.GetAsync<AccessToken>("AccessToken")).access_token);
        }

        [Theory]
        [InlineData(401)]
        [InlineData(500)]
        public async Task A_failed_call_throws_HttpException_after_at_most_one_retry_for_401(int status)
        {
            _apiReply = bearer => (status, "{\"IsSuccess\":true}");

            var ex = await Assert.ThrowsAsync<HttpException>(() => Get());

            Assert.Equal((HttpStatusCode)status, ex.StatusCode);
            // A lasting 401 gives two API requests, the first try and one retry with a new token.
            // A 500 gives just one.
            Assert.Equal(status == 401 ? 2 : 1, ApiBearers().Count);
        }

        [Theory]
        [InlineData(1, true)]
        [InlineData(2, false)]
        public async Task A_failed_token_fetch_is_tried_once_more(int failures, bool succeeds)
        {
            // The first `failures` token requests fail with 500. With one failure the second fetch
            // succeeds; with two, both fail and WSO2TokenException follows. Either way, two
            // fetches are made.
            _tokenReply = n => n <= failures ? (500, "") : (200, "{\"access_token\":\"tok\",\"expires_in\":3600}");

            if (succeeds)
                Assert.True((await Get()).IsSuccess);
            else
                await Assert.ThrowsAsync<WSO2TokenException>(() => Get());
            Assert.Equal(2, _tokenCalls);
        }

        [Fact]
        public async Task A_call_that_needs_a_session_fails_as_forbidden_before_sending_when_there_is_none()
        {
            // There is no session while tokenRequired is set, so the exception must come before
            // any request reaches the server, a token fetch included.
            _session.SessionToken = null;

            await Assert.ThrowsAsync<ForbiddenException>(() => Get(tokenRequired: true));

            Assert.Empty(_server.Requests);
        }

        [Fact]
        public async Task A_call_carries_the_url_encoded_session_token_and_the_version_and_platform()
        {
            _session.SessionToken = "r:a b";

            await Get(tokenRequired: true);

            var headers = _server.Requests.Single(r => r.Path == "/api/x").Headers;
            // "r:a b" is form-encoded: the colon becomes %3A and the space becomes +. The version
            // 7 and the platform value come from the gateway parameters set in the constructor.
            Assert.Equal("r%3Aa+b", headers["X-Parse-Session-Token"]);
            Assert.Equal("7", headers["X-Golf-App-Version"]);
            Assert.Equal("1", headers["X-Golf-Platform"]);
        }

        [Theory]
        [InlineData(209, true)]
        [InlineData(105, false)]
        public void A_failed_response_throws_its_error_and_only_code_209_logs_out(int code, bool logsOut)
        {
            // A false success flag makes ParseResponse throw the error for its code. Only 209 also
            // calls RequestLogout, which the fake counts.
            var ex = Assert.ThrowsAny<WebserviceException>(() => new ApiHelper().ParseResponse<BaseResponse>("{\"IsSuccess\":false,\"ErrorCode\":" + code + "}"));

            Assert.Equal(code, ex.ErrorCode);
            Assert.Equal(logsOut ? 1 : 0, _session.Logouts);
        }

        [Fact]
        public void A_response_that_is_no_json_of_its_type_throws_ParseException_with_the_data()
        {
            var ex = Assert.Throws<ParseException>(() => new ApiHelper().ParseResponse<BaseResponse>("<html>"));

            // The raw body stays on the exception, so the text that could not be parsed can still
            // be read.
            Assert.Equal("<html>", ex.Response);
        }

        /// <summary>
        /// Each error code is paired with the exception type it must map to.
        /// </summary>
        [Theory]
        [InlineData(101, typeof(AccountAlreadyExistsException))]
        [InlineData(105, typeof(MemberDoesNotExistException))]
        [InlineData(207, typeof(InvalidScoreCardDateException))]
        [InlineData(125, typeof(RegistrationLimitReachedException))]
        [InlineData(119, typeof(PasswordResetTokenUnknownException))]
        [InlineData(204, typeof(ScoreCardNotFoundException))]
        [InlineData(208, typeof(TooManyNineHolesScoreCardsException))]
        [InlineData(211, typeof(ScoreCardWaitingForApprovalException))]
        [InlineData(118, typeof(UnknownEmailException))]
        [InlineData(109, typeof(EmailAlreadyExistsException))]
        public void Each_known_error_code_becomes_its_exception(int code, Type type)
        {
            Assert.IsType(type, ExceptionHelper.CreateException(new BaseResponse { ErrorCode = code, ErrorMessage = "m" }));
        }

        /// <summary>
        /// 403 and 408 map to their own types, and an unlisted code maps to the base type. Each
        /// keeps ErrorMessage as its message.
        /// </summary>
        [Theory]
        [InlineData(403, typeof(ForbiddenException))]
        [InlineData(408, typeof(MideNex.Shared.Exceptions.Timeout.TimeoutException))]
        [InlineData(3003, typeof(WebserviceException))]
        public void Forbidden_timeout_and_unknown_codes_keep_the_server_message(int code, Type type)
        {
            var ex = ExceptionHelper.CreateException(new BaseResponse { ErrorCode = code, ErrorMessage = "server says" });

            Assert.IsType(type, ex);
            Assert.Equal("server says", ex.Message);
        }

        [Fact]
        public void An_open_card_error_on_creating_a_card_carries_the_open_card_id()
        {
            // Code 202 on a create-card response must carry the id of the card that is already
            // open, taken from ScoreCardId.
            var ex = ExceptionHelper.CreateException(new CreateScoreCardResponse { ErrorCode = 202, ScoreCardId = 42 });

            Assert.Equal(42, Assert.IsType<OpenScoreCardException>(ex).OpenScoreCardId);
        }

        /// <summary>
        /// A dictionary-backed cache that also records the duration of each set, which the lifetime
        /// test reads. A missing key reads as default, which is null for reference types.
        /// </summary>
        private class FakeCache : ICache
        {
            private readonly Dictionary<string, object> _values = new Dictionary<string, object>();
            public readonly Dictionary<string, TimeSpan> Durations = new Dictionary<string, TimeSpan>();
            public Task SetAsync<T>(string key, T value, TimeSpan duration) { _values[key] = value; Durations[key] = duration; return Task.CompletedTask; }
            public Task<T> GetAsync<T>(string key) => Task.FromResult(_values.TryGetValue(key, out var v) ? (T)v : default(T));
            public Task<bool> ContainsAsync<T>(string key) => Task.FromResult(_values.ContainsKey(key));
            public Task RemoveAsync<T>(string key) { _values.Remove(key); return Task.CompletedTask; }
        }

        private class FakeSession : ISessionTokenManager
        {
            public string SessionToken { get; set; }
            /// <summary>
            /// The number of RequestLogout calls, read by the error-code test.
            /// </summary>
            public int Logouts;
            public Task RequestLogout() { Logouts++; return Task.CompletedTask; }
        }
    }
}
