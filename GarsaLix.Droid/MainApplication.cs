/*
 * Configures the push notification plugin when the process starts, before any activity is created.
 */
using System;
using Android.App;
using Android.Runtime;
using A = Android;
using Android.Content.PM;
using Plugin.PushNotification;

namespace GarsaLix.Droid
{
    [Application(UsesCleartextTraffic = false, Debuggable = false)]
    public class MainApplication : Application
    {
        /// <summary>
        /// Xamarin.Android needs this JNI handle constructor to create the class from the Java
        /// side.
        /// </summary>
        public MainApplication(IntPtr handle, JniHandleOwnership transer) : base(handle, transer)
        {
        }

        public override void OnCreate()
        {
            base.OnCreate();

            // Notification channels exist only from Android 8.0 (API 26), so the default channel
            // is configured just there.
            if (A.OS.Build.VERSION.SdkInt >= A.OS.BuildVersionCodes.O)
            {
                PushNotificationManager.DefaultNotificationChannelId = "BriteLorNotificationChannel";
                PushNotificationManager.DefaultNotificationChannelName = "General";
                PushNotificationManager.DefaultNotificationChannelImportance = NotificationImportance.High;
            }

            PushNotificationManager.Initialize(this, false, true, false);

            // Names the data key whose value the plugin shows as the notification text.
            PushNotificationManager.NotificationContentTextKey = "Message";

            CrossPushNotification.Current.OnNotificationReceived += (s, p) =>
            {
                // Sets a "priority" entry in the data of every received notification, replacing one
                // that is already there.
                p.Data["priority"] = "high";
            };
        }
    }
}
