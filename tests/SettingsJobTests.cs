/*
 * Covers the Settings tab through a Session: its links and version, notification preferences
 * loaded from and saved to the server's device record, clearing credentials, push tokens, received
 * notifications and printing. Helpers read the saved NotificationsSetting of the single registered
 * device and wait for changes the app makes off the main thread. Push state is read from the
 * PushNotificationImplementation behind CrossPushNotification.Current.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using GarsaLix.Server;
using MIVETIX.DataModels.Read;
using Plugin.PushNotification;
using StandIn;
using Telerik.XamarinForms.PdfViewer;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace GarsaLix.Tests
{
    /// <summary>The Settings tab, notification preferences, clearing credentials, push and printing.</summary>
    public class SettingsJobTests
    {
        /// <summary>
        /// A format string with the notification type as {0}; the other fields name the grower,
        /// crop year and huller that the opened lists show.
        /// </summary>
        const string Alvarez = "NotificationType={0} GrowerID=101 CropYear=2024 HullerID=1 GrowerName=Alvarez Farms";

        /// <summary>
        /// The cast fails unless CrossPushNotification.Current is this
        /// PushNotificationImplementation.
        /// </summary>
        static PushNotificationImplementation Push => (PushNotificationImplementation)CrossPushNotification.Current;

        /// <summary>
        /// Single() fails if more than one device is registered, so each test logs in from one
        /// device.
        /// </summary>
        static NotificationsSetting Saved(Session s) => s.Server.State.Devices.Values.Single().NotificationsSetting;

        /// <summary>
        /// Single() by description requires the type to appear exactly once in the setting.
        /// </summary>
        static bool Enabled(NotificationsSetting setting, string type) =>
            setting.Notifications.Single(n => n.Description == type).NotificationEnabled;

        /// <summary>Logs in with "Remember me" on and answers YES to "Enable Notifications?".</summary>
        static void LogInWithNotifications(Session s)
        {
            s.Start();
            s.Do("wait Login", "type Username grower", "type Password almond", "tap Login",
                "wait Enable Notifications?", "tap YES", "wait Maria Alvarez");
        }

        /// <summary>Taps Save Settings and waits for its toast (shown with the tap's screen or later, after a request or a delay).</summary>
        static void Save(Session s)
        {
            // The toast text is matched letter for letter; it may come with the tap's own screen
            // or only later.
            if (!s.Do("tap Save Settings").Contains("TOAST Sattings Saved"))
                s.Do("wait TOAST Sattings Saved");
        }

        /// <summary>Waits (at most 30 s) for what the app does off the main thread, e.g. a request after an event.</summary>
        static void Eventually(Func<bool> condition)
        {
            var watch = Stopwatch.StartNew();
            // Polls every 100 ms for up to 30 s, then asserts once more, so a condition that turns
            // true at the last moment still passes.
            while (!condition() && watch.Elapsed < TimeSpan.FromSeconds(30))
                Thread.Sleep(100);
            Assert.True(condition());
        }

        [Fact]
        public void SettingsOpensTheLinksAndSourcesAndShowsTheVersion()
        {
            using var s = new Session();
            s.LogIn();
            Assert.Contains("Version 2.1", s.Do("tap Settings", "wait Version"));
            Assert.Contains("OPEN https://britelor.example", s.Do("tap Website"));
            Assert.Contains("OPEN https://britelor.example/privacy/mobile.php", s.Do("tap Privacy Policy"));
            Assert.Contains("== Sources ==", s.Do("tap Sources", "wait Xamarin.Forms - MIT License"));
        }

        [Fact]
        public void NotificationPreferencesNeedTheDeviceLoadFromAndSaveToTheServer()
        {
            using var s = new Session();
            LogInWithNotifications(s);
            // Answering YES enables notifications on the server after login, but not within the
            // tap itself.
            Eventually(() => Saved(s).NotificationsEnabled);
            // With notifications denied on the device, the preferences page is refused with a
            // "Check Device Settings" alert.
            DeviceState.NotificationsAllowed = false;
            s.Do("tap Settings", "wait Notification Preferences", "tap Notification Preferences", "wait Check Device Settings", "tap OK");

            DeviceState.NotificationsAllowed = true;
            // The preferences come from the server, where YES left every type on.
            Assert.Contains("Run Weighed | Switch: on", s.Do("tap Notification Preferences", "wait Media Available"));
            s.Do("toggle Run Weighed");
            Save(s);
            // Saving turns off only the toggled type; the others and the main switch stay on.
            Assert.True(Saved(s).NotificationsEnabled && Enabled(Saved(s), "Load Weighed"));
            Assert.False(Enabled(Saved(s), "Run Weighed"));
        }

        [Fact]
        public void SavingNeedsAtLeastOneTypeAndSwitchingOffClearsEveryType()
        {
            using var s = new Session();
            s.LogIn();
            // LogIn answered NO, so turning the main switch on with no type selected cannot be
            // saved.
            s.Do("tap Settings", "wait Notification Preferences", "tap Notification Preferences", "wait Media Available",
                "toggle Notifications Enabled", "tap Save Settings", "wait Please select at least one Notification Type", "tap OK");

            // Switching off again and saving clears every type on the server, even the one just
            // toggled, and empties the push token.
            s.Do("toggle Notifications Enabled", "toggle Run Weighed");
            Save(s);
            Eventually(() => !Saved(s).NotificationsEnabled && !Enabled(Saved(s), "Run Weighed"));
            Assert.Equal("", Push.Token);
        }

        [Fact]
        public void WithoutRememberMeNotificationsCannotBeEnabledAndReceivedOnesAreCleared()
        {
            using var s = new Session();
            s.Start();
            // Without Remember me, enabling notifications is refused and the server keeps them
            // off.
            s.Do("wait Login", "type Username grower", "type Password almond", "toggle Remember me", "tap Login", "wait Maria Alvarez",
                "tap Settings", "wait Notification Preferences", "tap Notification Preferences", "wait Media Available",
                "toggle Notifications Enabled", "toggle Load Weighed", "tap Save Settings", "wait Unable to Activate Notifications");
            Assert.False(Saved(s).NotificationsEnabled);

            s.Do("notify Message=Load weighed NotificationType=1");
            // A notification that arrives then is removed from the shown ones.
            Eventually(() => Push.ShownNotifications.Count == 0);
        }

        [Fact]
        public void ClearingCredentialsTurnsNotificationsOffAndTheNextStartShowsLogin()
        {
            using var s = new Session();
            LogInWithNotifications(s);
            Eventually(() => Saved(s).NotificationsEnabled);
            // Clearing saved credentials turns every type off on the server, empties the push
            // token and makes the next start show Login.
            s.Do("tap Settings", "wait Clear Saved Credentials", "tap Clear Saved Credentials", "wait Confirmation", "tap Yes",
                "wait Success", "tap ok");
            var setting = Saved(s);
            Assert.False(setting.NotificationsEnabled);
            Assert.DoesNotContain(setting.Notifications, n => n.NotificationEnabled);
            Assert.Equal("", Push.Token);

            s.Start();
            Assert.Contains("[Login]", s.Do("wait Remember me"));
        }

        [Fact]
        public void ANewTokenTurnsEveryTypeOnAndTappedNotificationsOpenLoadsOrRuns()
        {
            using var s = new Session();
            LogInWithNotifications(s);
            // Answering YES gives a new push token, which turns every type on and is sent as the
            // device's token.
            Eventually(() => Saved(s).NotificationsEnabled && Saved(s).Notifications.All(n => n.NotificationEnabled));
            Assert.NotEqual("", Push.Token);
            Assert.Equal(Push.Token, s.Server.State.Devices.Values.Single().Info.Token);

            // Type 1 opens the grower's loads for the crop year and type 2 its runs, both from the
            // notification's fields.
            Assert.Contains("FT-24-1001", s.Do("open-notification " + string.Format(Alvarez, 1), "wait Alvarez Farms - Loads 2024", "wait FT-24-1001"));
            Assert.Contains("3001", s.Do("back", "wait Welcome", "open-notification " + string.Format(Alvarez, 2),
                "wait Alvarez Farms - Runs 2024", "wait 3001"));

            // Only the first of these two notifications is checked as shown; the normal-priority
            // one must just not crash.
            s.Do("notify Message=Run weighed NotificationType=2");
            Assert.Single(Push.ShownNotifications);
            Assert.DoesNotContain("CRASH", s.Do("notify Message=Run weighed NotificationType=2 priority=normal"));

            // Back from the background, the app is in the foreground again.
            MainLooper.Current.Invoke(() => { Xamarin.Forms.Application.Current.SendSleep(); Xamarin.Forms.Application.Current.SendResume(); });
            Assert.True(Globals.IsAppInForeground);
        }

        [Fact]
        public void PrintingSendsTheImageAndThePdfBytes()
        {
            using var s = new Session();
            s.LogIn();
            var image = s.Do("tap Valley Hulling", "wait Alvarez Farms", "tap Alvarez Farms", "wait Loads (4)", "tap Loads",
                "wait FT-24-1001", "tap Scan", "wait Load # FT-24-1001", "tap Print");
            Assert.Contains("PRINTED Print Image", image);
            // The expected bytes come from Documents.Png with that GUID's hash at 640 by 480.
            Assert.Equal(Documents.Png(Guid.Parse("00000000-0000-0000-0000-000000005001").GetHashCode(), 640, 480),
                File.ReadAllBytes(Path.Combine(s.DataDir, "print", "Print Image.png")));

            var target = Directory.CreateDirectory(Path.Combine(s.DataDir, "print", "Print Report.pdf")); // the print file cannot be opened
            var failed = s.Do("back", "back", "wait Runs (2)", "tap Runs", "wait 3001", "tap View", "wait PDF document", "tap Print");
            // A print file that cannot be written gives PRINT FAILED with no alert.
            Assert.Contains("PRINT FAILED Print Report", failed);
            Assert.DoesNotContain("Alert", failed);
            // With the directory removed, printing again writes the file, whose bytes must equal
            // the PDF viewer's source.
            target.Delete();
            var pdf = s.Do("tap Print");
            Assert.Contains("PRINTED Print Report", pdf);
            var viewer = (RadPdfViewer)Xamarin.Forms.Shell.Current.CurrentPage.FindByName("pdfViewer");
            Assert.Equal(viewer.Source, File.ReadAllBytes(Path.Combine(s.DataDir, "print", "Print Report.pdf")));
        }
    }
}
