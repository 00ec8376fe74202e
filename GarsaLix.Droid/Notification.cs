/*
 * Reports whether the user allows notifications for this app, using the compat manager so older
 * Android versions are covered.
 */
using GarsaLix.Services;
using Android.App;
using AndroidX.Core.App;

[assembly: Xamarin.Forms.Dependency(typeof(GarsaLix.Droid.Notification))]
namespace GarsaLix.Droid
{
    public class Notification : INotification
    {
        public bool CheckNotificationsEnabled()
        {
            var compat = NotificationManagerCompat.From(Application.Context);
            return compat.AreNotificationsEnabled();
        }
    }
}
