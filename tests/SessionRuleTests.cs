/*
 * Tests the request clients directly against an in-memory HttpMessageHandler whose replies each
 * test chooses, counting token refresh calls and checking error messages, null results and stored
 * credentials. Clients points both the MIVETIX API and the handler API at that handler, with a
 * fresh data folder holding a device ID and a refresh token. One test uses a full Session instead,
 * to see how the app reacts to a refused handler call. Token expiry is checked with JWTs built on
 * the spot.
 */
using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using BriteLor.Utilities;
using GarsaLix.Services;
using MIVETIX.Api.General;
using MIVETIX.DataModels.Read.Handler;
using StandIn;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace GarsaLix.Tests
{
    /// <summary>The rules the session jobs rest on: token refresh and retry, no-data replies, auto-login, expiry.</summary>
    public class SessionRuleTests
    {
        /// <summary>A server that answers each request with what the test says.</summary>
        sealed class Answering : HttpMessageHandler
        {
            /// <summary>
            /// Set by each test after Clients, and called for every request from both clients.
            /// </summary>
            public Func<HttpRequestMessage, HttpResponseMessage> Answer;
            protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
                => Task.FromResult(Answer(request));
        }

        /// <summary>
        /// A non-null body is the text encrypted with CryptoSecurity's raw symmetric routine; null
        /// gives an empty body.
        /// </summary>
        static HttpResponseMessage Reply(int status, string encrypted = null) => new HttpResponseMessage((HttpStatusCode)status)
        {
            Content = new ByteArrayContent(encrypted == null ? new byte[0] : CryptoSecurity.RawSymmetricEncrypt(Encoding.UTF8.GetBytes(encrypted)))
        };

        /// <summary>
        /// Refresh requests are told apart by their path so they can be counted separately from the
        /// calls they serve.
        /// </summary>
        static bool IsRefresh(HttpRequestMessage r) => r.RequestUri.AbsolutePath.EndsWith("/General/Login/RequestAuthToken");

        /// <summary>Both clients on one answering server, with a fresh data folder holding a device and refresh token.</summary>
        static Answering Clients()
        {
            var server = new Answering();
            // A new folder on each call keeps tokens stored by one test from reaching another.
            DeviceState.DataDir = Path.Combine(Path.GetTempPath(), "garsalix-rules-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("MIVETIX_API_URL", "http://api.test/Api");
            Environment.SetEnvironmentVariable("MIVETIX_HANDLER_API_URL", "http://handler.test");
            ApiProvider.InitializePlatform(new HttpClient(server));
            HandlerApiRequest.InitializePlatform(new HttpClient(server));
            // Both saves are awaited so every test starts with a device ID and a refresh token
            // already stored.
            LocalStorage.SaveDeviceUniqueID("device-1").Wait();
            LocalStorage.SaveRefreshToken("refresh-1").Wait();
            return server;
        }

        [Fact]
        public async Task ExpiredCallsRefreshUpToFourTimesAndAReplayOnlyOnce()
        {
            var server = Clients();
            int refreshes = 0;
            Func<int, HttpResponseMessage> refresh = _ => Reply(503, "");
            // Every ordinary call expires, with a 401 "Authentication Expired" from the MIVETIX
            // API and a 410 from the handler, while each refresh answers 503.
            server.Answer = r => IsRefresh(r) ? refresh(++refreshes)
                : r.RequestUri.Host == "handler.test" ? Reply(410) : Reply(401, "Authentication Expired");

            var login = ApiProvider.Get<ILoginModule>();
            var ex = await Assert.ThrowsAsync<ApiResponseException>(() => login.GetUserFullName("refresh-1"));
            Assert.Equal((HttpStatusCode)503, ex.StatusCode);
            Assert.Equal(HandlerApiRequest.MakeUserFriendly(HttpStatusCode.ServiceUnavailable), ex.Message);
            // A refused refresh is tried four times, and the call then fails with the refresh's
            // status and its friendly message.
            Assert.Equal(4, refreshes);

            refreshes = 0;
            await Assert.ThrowsAsync<ApiResponseException>(() => HandlerApiRequest.PerformRequestAsync<List<Grower>>(1, "Growers"));
            Assert.Equal(4, refreshes);

            // A refresh that works replays the call once; expired again, it ends without another refresh.
            refreshes = 0;
            // The first refresh succeeds and stores auth-2; the replayed call expires again and
            // fails with its own message, with no second refresh.
            refresh = n => n == 1 ? Reply(200, "\"auth-2\"") : Reply(500, "");
            ex = await Assert.ThrowsAsync<ApiResponseException>(() => login.GetUserFullName("refresh-1"));
            Assert.Equal("Authentication Expired", ex.Message);
            Assert.Equal(1, refreshes);
            Assert.Equal("auth-2", await LocalStorage.GetAuthToken());
            refreshes = 0;
            ex = await Assert.ThrowsAsync<ApiResponseException>(() => HandlerApiRequest.PerformRequestAsync<List<Grower>>(1, "Growers"));
            Assert.Equal(HandlerApiRequest.MakeUserFriendly(HttpStatusCode.Gone), ex.Message);
            Assert.Equal(1, refreshes);
        }

        [Fact]
        public async Task NoContentAndNotFoundAreNoData()
        {
            var server = Clients();
            // A 204 from the API and a 404 from the handler both give null instead of an
            // exception.
            server.Answer = r => r.RequestUri.Host == "handler.test" ? Reply(404) : Reply(204);
            Assert.Null(await ApiProvider.Get<ILoginModule>().GetUserFullName("refresh-1"));
            Assert.Null(await HandlerApiRequest.PerformRequestAsync<List<Grower>>(1, "Growers?cropYear={0}", 2024));
            // For 429 only the friendly message text is checked.
            Assert.Equal("You have exceeded the maximum number of requests allowed", HandlerApiRequest.MakeUserFriendly((HttpStatusCode)429));
        }

        [Fact]
        public void HandlerApiRefusalEndsTheSession()
        {
            using var s = new Session();
            s.LogIn();
            Task<List<Grower>> growers = null;
            MainLooper.Current.Invoke(() =>
            {
                // The handler refuses this token, which makes the session end with an alert and
                // the Login page, while the call itself returns null.
                HandlerApiRequest.SetAuthToken("not-a-token");
                growers = HandlerApiRequest.PerformRequestAsync<List<Grower>>(1, "Growers?cropYear={0}", 2024);
            });
            s.Do("wait Authentication Error", "tap OK", "wait == Login ==");
            Assert.Null(growers.Result);
            // After the refusal, auto-login is off and no auth token is left.
            Assert.False(LocalStorage.IsAutoLogin().Result);
            Assert.Null(LocalStorage.GetAuthToken().Result);
        }

        [Fact]
        public async Task AutoLoginNeedsARefreshTokenAndTokensExpireByTheirClaim()
        {
            Clients();
            // A stored refresh token is enough for auto-login, and an empty one turns it off.
            Assert.True(await LocalStorage.IsAutoLogin());
            await LocalStorage.SaveRefreshToken("");
            Assert.False(await LocalStorage.IsAutoLogin());
            await LocalStorage.SaveRefreshToken("refresh-2");
            await LocalStorage.SaveAuthToken("auth-2");
            // DeleteCredentials reports true here, removes the refresh token and keeps the device
            // ID, as the assertion below shows.
            Assert.True(LocalStorage.DeleteCredentials());
            Assert.False(await LocalStorage.IsAutoLogin());
            // Its result is not checked when there is no auth token, but auto-login is still off
            // afterwards.
            await LocalStorage.SaveRefreshToken("refresh-3"); // and no auth token
            LocalStorage.DeleteCredentials();
            Assert.False(await LocalStorage.IsAutoLogin());
            Assert.Equal("device-1", await LocalStorage.GetDeviceUniqueID());

            // Each JWT carries only an expiry claim, so a token valid 2 minutes ahead and invalid
            // 2 minutes back shows that validity rests on that claim.
            string Token(int minutes) => new JwtSecurityTokenHandler().WriteToken(new JwtSecurityToken(expires: DateTime.UtcNow.AddMinutes(minutes)));
            Assert.True(TokenSecurity.IsTokenValid(Token(2)));
            Assert.False(TokenSecurity.IsTokenValid(Token(-2)));
        }
    }
}
