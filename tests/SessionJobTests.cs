/*
 * Drives the app through a Session on the device and the local server to check start-up, login and
 * token handling as a user meets them. Each test sets the server's settings (minimum version,
 * portal status, token lifetime) and the device's state, then taps through screens. It then
 * compares what the device stored, read through LocalStorage, with what the server recorded. Token
 * expiry is reached with short lifetimes and real sleeps, so the order of steps and their timing
 * matter. Errors raised on the device are looked for in the server's error log.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using BriteLor.Utilities;
using GarsaLix.Server;
using GarsaLix.Services;
using MIVETIX.Api.General;
using StandIn;
using Xunit;

namespace GarsaLix.Tests
{
    /// <summary>Start, login and session, driven on the device as a user would.</summary>
    public class SessionJobTests
    {
        /// <summary>
        /// Blocks on the async LocalStorage getter so stored values can be compared in plain
        /// assertions.
        /// </summary>
        static string Stored(Func<Task<string>> get) => get().Result;

        /// <summary>Seeds the old app's saved credentials in the device's SharedPreferences.</summary>
        static void SeedLegacy(string password, string deviceID)
        {
            // The legacy entries hold the text encrypted with CryptoSecurity's raw symmetric
            // routine and then Base64 encoded.
            string Legacy(string text) => Convert.ToBase64String(CryptoSecurity.RawSymmetricEncrypt(Encoding.UTF8.GetBytes(text)));
            // Written before Start so the app finds the old preferences when it launches.
            File.WriteAllText(DeviceState.DataPath("shared_prefs", "BriteLorGrowerMobile.xml"),
                $"<map><string name=\"ALUserName\">grower</string><string name=\"ALEncrPass\">{Legacy(password)}</string>" +
                $"<string name=\"DeviceUUID\">{Legacy(deviceID)}</string></map>");
        }

        /// <summary>
        /// Polls for up to 30 s for an error log whose caller member name joined to its details
        /// contains the text, and fails with that text as the message.
        /// </summary>
        static void WaitLog(Session s, string text) =>
            Assert.True(SpinWait.SpinUntil(() => s.Server.State.ErrorLogs.Any(l => (l.CallerMemberName + l.Details).Contains(text)), 30000), text);

        [Fact]
        public void StartChecksNetworkVersionAndPortalThenUsesSavedCredentials()
        {
            // Every start check fails at first: no network, version 9.0 required, portal down;
            // tokens last 3 s so the one saved later expires.
            using var s = new Session(new ServerSettings { MinAppVersion = "9.0", PortalUp = false, AuthTokenSeconds = 3 });
            // The network check comes first, so neither the version nor the portal prompt is
            // reached.
            DeviceState.NetworkAvailable = false;
            s.Start();
            s.Do("wait Connection Error", "tap OK", "wait Please check your internet connection");

            DeviceState.NetworkAvailable = true;
            s.Start();
            // With the network back, the update prompt comes before the maintenance one, and its
            // OK opens the store page.
            Assert.Contains("OPEN https://play.google.com/store/apps/details?id=com.example.mobilegrower", s.Do("wait Update Available", "tap OK"));
            s.Do("wait Server Maintenance", "tap OK", "wait currently down for maintenance");

            s.Server.Settings.MinAppVersion = "1.0";
            s.Server.Settings.PortalUp = true;
            s.LogIn(); // no saved credentials: the Login page
            // This token lives 3 s; after the lifetime is raised and 3.5 s pass, the next start
            // must refresh it with saved credentials.
            var expired = Stored(LocalStorage.GetAuthToken);
            s.Server.Settings.AuthTokenSeconds = 3600;
            Thread.Sleep(3500);

            s.Start();
            s.Do("wait Enable Notifications?", "tap NO", "wait Maria Alvarez");
            var refreshed = Stored(LocalStorage.GetAuthToken);
            Assert.NotEqual(expired, refreshed);
            Assert.True(TokenSecurity.IsTokenValid(refreshed));

            Thread.Sleep(1100); // a token issued now would differ from the saved one
            s.Start();
            s.Do("wait Enable Notifications?", "tap NO", "wait Maria Alvarez");
            // A saved token that is still valid is kept on start rather than replaced.
            Assert.Equal(refreshed, Stored(LocalStorage.GetAuthToken));

            s.Server.Settings.MinAppVersion = "none"; // no version to compare: no prompt, start goes on
            s.Start();
            Assert.DoesNotContain("Update Available", s.Do("wait Enable Notifications?", "tap NO", "wait Maria Alvarez"));
        }

        [Fact]
        public void LegacyCredentialsLogInOnceAndAreBlanked()
        {
            using var s = new Session();
            // Only legacy credentials are present, so start logs straight in without the Login
            // page.
            SeedLegacy("almond", "old-device-7");
            s.Start();
            s.Do("wait Maria Alvarez");
            // The legacy device ID becomes the stored one, and the refresh token matches what the
            // server holds for that device.
            Assert.Equal("old-device-7", Stored(LocalStorage.GetDeviceUniqueID));
            Assert.Equal(s.Server.State.Devices["old-device-7"].RefreshToken, Stored(LocalStorage.GetRefreshToken));
            Assert.NotNull(Stored(LocalStorage.GetAuthToken));
            var prefs = File.ReadAllText(Path.Combine(s.DataDir, "shared_prefs", "BriteLorGrowerMobile.xml"));
            // The legacy user name and password are emptied after use, so this login happens only
            // once.
            Assert.Contains("<string name=\"ALUserName\"></string>", prefs);
            Assert.Contains("<string name=\"ALEncrPass\"></string>", prefs);

            s.Start(); // the standard path asks about notifications, the legacy one does not
            s.Do("wait Enable Notifications?", "tap NO", "wait Maria Alvarez");
            // The second start uses the new credentials and registers no further device.
            Assert.Single(s.Server.State.Devices);
        }

        [Fact]
        public void LoginChecksFieldsRegistersTheDeviceAndKeepsRememberMe()
        {
            using var s = new Session();
            s.Start();
            // An empty password is refused with one message, a wrong one with the server's other
            // message.
            Assert.Contains("Invalid username/password combination", s.Do("wait Login", "type Username grower", "tap Login"));
            s.Do("type Password wrong", "tap Login", "wait Invalid username or password");

            // LogIn leaves Remember me on, so toggling it here logs in without keeping a refresh
            // token.
            s.Do("type Password almond", "toggle Remember me", "tap Login", "wait Welcome, Maria Alvarez");
            var device = s.Server.State.Devices.Values.Single();
            Assert.Equal(1, device.DeviceType); // registered by NewDeviceLogin
            Assert.Equal(device.DeviceUniqueID, Stored(LocalStorage.GetDeviceUniqueID));
            Assert.Null(Stored(LocalStorage.GetRefreshToken));

            s.LogIn(); // not remembered: Login again; this device logs in with ExistingDeviceLogin
            // Logging in again reuses the same device record and, with Remember me on, stores its
            // refresh token.
            Assert.Equal(device, s.Server.State.Devices.Values.Single());
            Assert.Equal(device.RefreshToken, Stored(LocalStorage.GetRefreshToken));
        }

        [Fact]
        public void ForgotPasswordOpensThePortal()
        {
            using var s = new Session();
            s.Start();
            Assert.Contains("OPEN https://growerportal.example/portals/grower/forgotPassword.php",
                s.Do("wait Login", "tap Forgot password", "wait Reset Password", "tap BriteLor"));
        }

        [Fact]
        public void ExpiredTokensAreRefreshedAndARefusedRefreshEndsTheSession()
        {
            // Tokens last 3 s and each sleep is 3.5 s, so every step below starts with an expired
            // token.
            using var s = new Session(new ServerSettings { AuthTokenSeconds = 3 });
            s.LogIn();
            var first = Stored(LocalStorage.GetAuthToken);
            Thread.Sleep(3500);
            s.Do("tap Valley Hulling", "wait Total", "back", "wait Maria Alvarez"); // MIVETIX API
            var second = Stored(LocalStorage.GetAuthToken);
            Assert.NotEqual(first, second);
            Thread.Sleep(3500);
            s.Do("tap Orchard Valley", "wait View Growers", "back", "wait Maria Alvarez"); // handler API
            Assert.NotEqual(second, Stored(LocalStorage.GetAuthToken));

            // With the server's refresh token cleared, the next refresh is refused: an alert, the
            // Login page and both stored tokens removed.
            s.Server.State.Devices.Values.Single().RefreshToken = null;
            Thread.Sleep(3500);
            s.Do("tap Valley Hulling", "wait Authentication Error", "tap OK", "wait == Login ==");
            Assert.Null(Stored(LocalStorage.GetRefreshToken));
            Assert.Null(Stored(LocalStorage.GetAuthToken));
        }

        /// <summary>
        /// Keeping the faulted task local to a call that is not inlined leaves nothing referring to
        /// it once the call returns, so the collection in the test can finalize it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void LoseAFaultedTask()
        {
            // Waiting on the handle, not on Result or await, ends the task without ever observing
            // its exception.
            var task = Task.Run(() => throw new InvalidOperationException("lost task"));
            ((IAsyncResult)task).AsyncWaitHandle.WaitOne();
        }

        [Fact]
        public void ErrorsReachTheServersErrorLog()
        {
            using var s = new Session(new ServerSettings { AuthTokenSeconds = 3 });
            s.LogIn();
            // A type 1 notification with no other fields ends in a KeyNotFoundException crash,
            // which must reach the log through the unhandled-exception handler.
            Assert.Contains("CRASH KeyNotFoundException", s.Run("open-notification NotificationType=1"));
            WaitLog(s, "CurrentDomainOnUnhandledException");
            LoseAFaultedTask();
            // Collecting and running finalizers lets the unobserved fault surface through
            // TaskScheduler.UnobservedTaskException.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            WaitLog(s, "TaskSchedulerOnUnobservedTaskException");

            // A refused refresh leaves the growers page's load with nothing to read.
            s.Server.State.Devices.Values.Single().RefreshToken = null;
            Thread.Sleep(3500);
            s.Do("tap Valley Hulling", "wait Authentication Error", "tap OK", "wait An error has occurred", "tap OK");
            WaitLog(s, "GrowerFieldDeliveryAssignmentViewModel");

            // A wrong legacy password makes the legacy login fail, which leaves the Login page and
            // logs under LegacyLogin.
            SeedLegacy("wrong", "old-device-8");
            s.Start();
            s.Do("wait == Login ==");
            WaitLog(s, "LegacyLogin");
        }

        [Fact]
        public async Task DemoModeAnswersStatusCallsWithoutAServer()
        {
            // The API points to a loopback port the tests do not serve, so true answers can come
            // only from demo mode.
            Environment.SetEnvironmentVariable("MIVETIX_API_URL", "http://127.0.0.1:9/Api");
            ApiProvider.IsDemoMode = true;
            try
            {
                var status = ApiProvider.Get<IStatusModule>();
                Assert.True(await status.GetPortalStatus());
                Assert.True(await status.GetHullerMaintenanceStatus(2));
            }
            finally
            {
                // IsDemoMode is static, so it is reset even on failure to keep later tests off
                // demo mode.
                ApiProvider.IsDemoMode = false;
            }
        }

        [Fact]
        public void FlyoutLogoutShowsLogin()
        {
            using var s = new Session();
            s.LogIn();
            Assert.StartsWith("== Login ==", s.Do("tap Logout", "wait == Login =="));
        }
    }
}
