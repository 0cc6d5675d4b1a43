/*
 * Tests the identity-service helper against the local HTTP server: failed statuses, per-call
 * headers and query encoding. The class hands itself to the factory as the login manager, so each
 * ForceLogin the helper makes is counted in _forcedLogins and checked by the 401 test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using MideNex.Shared;
using MideNex.Shared.Exceptions;
using MideNex.Shared.Factories;
using MideNex.Shared.Helpers.Services;
using MideNex.Shared.Models.Parse;
using MideNex.Shared.Responses.AccountService.Parse;
using Xunit;

namespace MideNex.Tests.Shared
{
    public class ParseHelperTests : IDisposable, ILogin
    {
        private readonly TinyServer _server = new TinyServer();
        private int _forcedLogins;

        public ParseHelperTests()
        {
            QuietFactories.Set();
            IdentityManagerParameterFactory.Create = () => new IdentityManagerParameters { ApiBaseUri = _server.Url, ApplicationId = "app", ApiKey = "key" };
            LoginManagerFactory.GetOrCreate = () => this;
            HttpClientFactory.Create = () => new HttpClient();
        }

        public void ForceLogin() => _forcedLogins++;

        public void Dispose() => _server.Dispose();

        [Theory]
        [InlineData(401, 1)]
        [InlineData(500, 0)]
        public async Task A_failed_call_throws_HttpException_and_only_401_forces_a_new_login(int status, int forcedLogins)
        {
            _server.Reply = r => (status, "{\"IsSuccess\":true}");

            // Both statuses throw HttpException carrying that status. Only 401 asks the login
            // manager for a new login.
            var ex = await Assert.ThrowsAsync<HttpException>(() => new ParseHelper().MakeGet<BaseResponse>("login"));

            Assert.Equal((HttpStatusCode)status, ex.StatusCode);
            Assert.Equal(forcedLogins, _forcedLogins);
        }

        [Fact]
        public async Task Each_call_sends_the_identity_headers_and_no_parameter_headers_of_an_earlier_call()
        {
            var helper = new ParseHelper();

            // A header passed to one call must not stay on the helper, so the next GET on the same
            // instance goes without it. The application id and key headers go on both calls.
            await helper.MakePut<BaseResponse>("users/1", null, new Dictionary<string, string> { ["X-Extra"] = "1" });
            await helper.MakeGet<BaseResponse>("users/1");

            var headers = _server.Requests.Select(r => r.Headers).ToList();
            Assert.Equal("1", headers[0]["X-Extra"]);
            Assert.Null(headers[1]["X-Extra"]);
            Assert.All(headers, h => Assert.Equal(("app", "key"), (h["X-Parse-Application-Id"], h["X-Parse-REST-API-Key"])));
        }

        [Fact]
        public async Task Get_parameters_go_url_encoded_into_the_query()
        {
            await new ParseHelper().MakeGet<BaseResponse>("classes/x", new Dictionary<string, string> { ["where"] = "a b&c" });

            // The space becomes + and the ampersand becomes %26, so the value cannot split into a
            // second query parameter.
            Assert.Equal("/classes/x?where=a+b%26c", _server.Requests.Single().Path);
        }
    }
}
