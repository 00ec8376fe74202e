// Stand-in for the push notification plugin's entry point and its implementation. Registering
// issues a new token (a Guid) and raises OnTokenRefresh; unregistering clears it. The Android-side
// PushNotificationManager (stubs/Android) delivers notifications through the Raise... methods and
// keeps the token under the device's data folder through TokenPath.
using System;
using System.Collections.Generic;
using System.IO;
using Plugin.PushNotification.Abstractions;

namespace Plugin.PushNotification
{
    public static class CrossPushNotification
    {
        public static IPushNotification Current { get; } = new PushNotificationImplementation();
    }

    public class PushNotificationImplementation : IPushNotification
    {
        string tokenPath;

        public string Token { get; private set; } = string.Empty;

        /// <summary>
        /// The file that keeps the token between starts (null: memory only). Setting it loads the
        /// token saved there, or none.
        /// </summary>
        public string TokenPath
        {
            get => tokenPath;
            set
            {
                tokenPath = value;
                Token = value != null && File.Exists(value) ? File.ReadAllText(value) : string.Empty;
            }
        }

        /// <summary>The notifications shown in the tray, each as its data; ClearAllNotifications empties it.</summary>
        public List<IDictionary<string, object>> ShownNotifications { get; } = new List<IDictionary<string, object>>();

        public event EventHandler<PushNotificationTokenEventArgs> OnTokenRefresh;
        public event EventHandler<PushNotificationDataEventArgs> OnNotificationReceived;
        public event EventHandler<PushNotificationResponseEventArgs> OnNotificationOpened;
        // Nothing on this device sends notification actions; the app only subscribes.
#pragma warning disable CS0414
        public event EventHandler<PushNotificationResponseEventArgs> OnNotificationAction;
#pragma warning restore CS0414

        public void RegisterForPushNotifications()
        {
            Token = Guid.NewGuid().ToString("N");
            if (tokenPath != null)
                File.WriteAllText(tokenPath, Token);
            OnTokenRefresh?.Invoke(this, new PushNotificationTokenEventArgs(Token));
        }

        public void UnregisterForPushNotifications()
        {
            Token = string.Empty;
            if (tokenPath != null)
                File.Delete(tokenPath);
        }

        public void ClearAllNotifications()
        {
            ShownNotifications.Clear();
        }

        /// <summary>A notification arrives: it is shown in the tray, then OnNotificationReceived is raised.</summary>
        public void RaiseNotificationReceived(IDictionary<string, object> data)
        {
            ShownNotifications.Add(data);
            OnNotificationReceived?.Invoke(this, new PushNotificationDataEventArgs(data));
        }

        /// <summary>The user tapped a notification: OnNotificationOpened is raised with its data.</summary>
        public void RaiseNotificationOpened(IDictionary<string, object> data)
        {
            OnNotificationOpened?.Invoke(this, new PushNotificationResponseEventArgs(data));
        }

        /// <summary>
        /// A new app process starts (the device restarts the app in the same process): the old
        /// app's handlers and the shown notifications are dropped; the token stays.
        /// </summary>
        public void Reset()
        {
            OnTokenRefresh = null;
            OnNotificationReceived = null;
            OnNotificationOpened = null;
            OnNotificationAction = null;
            ShownNotifications.Clear();
        }
    }
}
