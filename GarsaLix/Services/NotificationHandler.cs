/*
 * Links the push-notification token to the server-side device record and asks for push
 * registration when appropriate. RegisterNotificationToken stores the token and sends device info.
 * For a non-empty token it also re-enables notifications locally and turns on every server-side
 * notification setting. UserNotificationRegistration starts registration only when there is no
 * token yet.
 */
using GarsaLix.Services;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace GarsaLix.Services
{
    public static class NotificationHandler
    {
        public static async Task RegisterNotificationToken(string token)
        {
            Globals.NotificationToken = token;
            // Device info is sent even for an empty token, because this happens before the token
            // check.
            var deviceUniqueID = await LocalStorage.GetDeviceUniqueID();

            var deviceInfo = Globals.GetDeviceInfo();
            await ApiProvider.Get<MIVETIX.Api.General.IDeviceModule>().UpdateDeviceInfo(deviceUniqueID, deviceInfo);

            //update default notification settings
            if (!string.IsNullOrEmpty(token))
            {
                await LocalStorage.DisableNotification(false);
                await LocalStorage.SaveNotificationToken(token);

                // The settings are read, every entry is switched on, and the whole object is
                // written back, replacing earlier per-notification choices.
                var notificationSetting = await ApiProvider.Get<MIVETIX.Api.General.IDeviceModule>().GetNotificationSettings(deviceUniqueID);
                notificationSetting.NotificationsEnabled = true;
                notificationSetting.Notifications.ToList().ForEach(x => x.NotificationEnabled = true);
                //send to server
                await ApiProvider.Get<MIVETIX.Api.General.IDeviceModule>().SaveNotificationSettings(deviceUniqueID, notificationSetting);
            }
        }

        public static async Task UserNotificationRegistration()
        {
            // Registration requires no current token, auto-login enabled and notifications not
            // disabled by the user. On Android the user is asked first, while on other platforms
            // registration starts directly.
            if (string.IsNullOrEmpty(Plugin.PushNotification.CrossPushNotification.Current.Token) && await LocalStorage.IsAutoLogin() && !await LocalStorage.IsNotificationSettingDisabled())
            {
                if (Device.RuntimePlatform == Device.Android)
                {
                    if (await Application.Current.MainPage?.DisplayAlert("Enable Notifications?", "Would you like to receive notifications from BriteLor?", "YES", "NO"))
                    {
                        Plugin.PushNotification.CrossPushNotification.Current.RegisterForPushNotifications();
                    }
                }
                else
                {
                    Plugin.PushNotification.CrossPushNotification.Current.RegisterForPushNotifications();
                }
            }
        }
    }
}
