// Stand-in for AndroidX.Core.App.NotificationManagerCompat (AndroidX): whether the app's
// notifications are allowed follows the device setting.
using Android.Content;

namespace AndroidX.Core.App
{
    public class NotificationManagerCompat : Java.Lang.Object
    {
        public static NotificationManagerCompat From(Context context) => new NotificationManagerCompat();

        public bool AreNotificationsEnabled() => StandIn.DeviceState.NotificationsAllowed;
    }
}
