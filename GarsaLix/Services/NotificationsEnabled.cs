/*
 * Asks the platform INotification service, resolved through DependencyService, whether
 * notifications are enabled.
 */
using Xamarin.Forms;
using GarsaLix.Services;

namespace GarsaLix.Services
{
    public static class NotificationsEnabled
    {
        public static bool AreNotificationsEnabled()
        {
            return DependencyService.Get<INotification>().CheckNotificationsEnabled();
        }
    }
}
