// Stand-in for the push notification plugin's abstractions: the IPushNotification contract that
// CrossPushNotification.Current offers and the event arguments its callers read.
using System;
using System.Collections.Generic;

namespace Plugin.PushNotification.Abstractions
{
    public interface IPushNotification
    {
        /// <summary>The current push token; empty while the device is not registered.</summary>
        string Token { get; }

        event EventHandler<PushNotificationTokenEventArgs> OnTokenRefresh;
        event EventHandler<PushNotificationDataEventArgs> OnNotificationReceived;
        event EventHandler<PushNotificationResponseEventArgs> OnNotificationOpened;
        event EventHandler<PushNotificationResponseEventArgs> OnNotificationAction;

        void RegisterForPushNotifications();
        void UnregisterForPushNotifications();
        void ClearAllNotifications();
    }

    public class PushNotificationTokenEventArgs : EventArgs
    {
        public PushNotificationTokenEventArgs(string token) { Token = token; }
        public string Token { get; }
    }

    public class PushNotificationDataEventArgs : EventArgs
    {
        public PushNotificationDataEventArgs(IDictionary<string, object> data) { Data = data; }
        public IDictionary<string, object> Data { get; }
    }

    public class PushNotificationResponseEventArgs : EventArgs
    {
        public PushNotificationResponseEventArgs(IDictionary<string, object> data) { Data = data; }
        public IDictionary<string, object> Data { get; }
    }
}
