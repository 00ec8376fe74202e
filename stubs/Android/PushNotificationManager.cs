// Stand-in for the push notification plugin's Android side, Plugin.PushNotification.PushNotificationManager:
// its setup (Initialize, the default channel, the text key), the intents a tapped notification
// starts (ProcessIntent) and, in place of the push service, DeliverNotification, which the device
// calls when a push notification arrives. The token is kept in <data folder>/push_token.txt.
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;

namespace Plugin.PushNotification
{
    public static class PushNotificationManager
    {
        public static string DefaultNotificationChannelId { get; set; } = "PushNotificationChannel";

        public static string DefaultNotificationChannelName { get; set; } = "General";

        public static NotificationImportance DefaultNotificationChannelImportance { get; set; } = NotificationImportance.Default;

        /// <summary>The data key whose value is the notification's text in the tray.</summary>
        public static string NotificationContentTextKey { get; set; }

        static PushNotificationImplementation Current => (PushNotificationImplementation)CrossPushNotification.Current;

        /// <summary>
        /// Called at each app start: drops the handlers of a previous start in this process, loads the
        /// saved token (resetToken clears it) and, with autoRegistration, registers, which issues a
        /// new token and raises OnTokenRefresh.
        /// </summary>
        public static void Initialize(Context context, bool resetToken, bool createDefaultNotificationChannel = true, bool autoRegistration = true)
        {
            Current.Reset();
            Current.TokenPath = StandIn.DeviceState.DataPath("push_token.txt");
            if (resetToken)
                Current.UnregisterForPushNotifications();
            if (autoRegistration)
                Current.RegisterForPushNotifications();
        }

        /// <summary>An intent that carries extras comes from a tapped notification: OnNotificationOpened gets them.</summary>
        public static void ProcessIntent(Activity activity, Intent intent, bool enableDelayedResponse = true)
        {
            var extras = intent?.Extras;
            if (extras == null || extras.IsEmpty)
                return;
            Current.RaiseNotificationOpened(extras.KeySet().ToDictionary(k => k, k => extras.Get(k)));
        }

        /// <summary>
        /// Stand-in only (the push service's part): a push notification with this data arrives. It is
        /// shown in the tray (CrossPushNotification.Current's ShownNotifications, its text under
        /// NotificationContentTextKey) and OnNotificationReceived is raised with a copy of the data.
        /// </summary>
        public static void DeliverNotification(IDictionary<string, object> data)
        {
            Current.RaiseNotificationReceived(new Dictionary<string, object>(data));
        }
    }
}
