/*
 * Loads and saves this device's notification preferences. LoadData finds the device by its stored
 * unique ID and fetches its settings from the server. SaveSettingsCommand first requires saved
 * credentials, then obtains or drops the push token and checks that at least one notification type
 * is on. It stores the token and device info again when the token has changed, and finally posts
 * the settings. The finally block resets IsLoading whichever way the save ends.
 */
using MIVETIX.Api.General;
using MIVETIX.DataModels.Read;
using GarsaLix.Services;
using Plugin.PushNotification;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace GarsaLix.ViewModels
{
	public class NotificationsViewModel : BaseViewModel
	{
		private NotificationsSetting _notificationsSetting;
		public NotificationsSetting NotificationsSetting
		{
			get => _notificationsSetting;
			set
			{
				if (Equals(_notificationsSetting, value))
					return;
				_notificationsSetting = value;
				NotifyPropertyChanged(nameof(NotificationsSetting));

			}
		}
		protected override async Task LoadData()
		{
			string deviceUniqueID = await LocalStorage.GetDeviceUniqueID();
			if (deviceUniqueID == null)
			{
				// Without a device ID the settings are never fetched; only the alert is shown.
				await Application.Current.MainPage?.DisplayAlert("Invalid Device", "Unable to validate device information. Please try again later", "OK");
				return;
			}
			NotificationsSetting = await ApiProvider.Get<IDeviceModule>().GetNotificationSettings(deviceUniqueID);
		}
		public ICommand SaveSettingsCommand => new Command(async () =>
		{
			try
			{

				NotifyPropertyChanged(nameof(NotificationsSetting));
				// Turning notifications on requires auto-login. This check runs before IsLoading
				// is set, so returning here leaves no loading state behind.
				if (!await LocalStorage.IsAutoLogin() && NotificationsSetting.NotificationsEnabled)
				{
					await Application.Current.MainPage.DisplayAlert("Unable to Activate Notifications", "Credentials must be saved in order to enable notifications, please log back in with the \"Remember me\" toggle turned on ", "OK");
					return;
				}

				IsLoading = true;
				// When notifications are turned on and there is no token yet, registration is
				// requested. The code then waits 1.5 seconds and reads the token again. If it is
				// still empty, the permission message is shown and nothing is saved.
				if (string.IsNullOrEmpty(CrossPushNotification.Current.Token) && NotificationsSetting.NotificationsEnabled)
				{
					CrossPushNotification.Current.RegisterForPushNotifications();
					await Task.Delay(1500);
					if (string.IsNullOrEmpty(CrossPushNotification.Current.Token))
					{
						await Application.Current.MainPage?.DisplayAlert("Error", "Please Allow the Notification Permission in order to receive notifications", "OK");
						return;
					}
				}
				else if (!NotificationsSetting.NotificationsEnabled)
				{
					// Turning notifications off also clears every individual type. It then
					// unregisters the device and records the disabled state locally before the
					// settings are sent.
					foreach (var setting in NotificationsSetting.Notifications)
					{
						setting.NotificationEnabled = false;
					}
					CrossPushNotification.Current.UnregisterForPushNotifications();
					await LocalStorage.DisableNotification(true);

				}
				if (NotificationsSetting.NotificationsEnabled)
				{
					// This check comes after the token handling above, so a newly obtained token
					// is not stored when no type is selected.
					if (NotificationsSetting.Notifications.All(x => x.NotificationEnabled == false))
					{
						await Application.Current.MainPage?.DisplayAlert("Error", "Please select at least one Notification Type", "OK");
						return;
					}
				}
				// A token is stored and sent with the device info only when it is non-empty and
				// differs from Globals.NotificationToken.
				if (!string.IsNullOrEmpty(CrossPushNotification.Current.Token) && Globals.NotificationToken != CrossPushNotification.Current.Token)
				{
					Globals.NotificationToken = CrossPushNotification.Current.Token;
					await LocalStorage.SaveNotificationToken(CrossPushNotification.Current.Token);
					await ApiProvider.Get<IDeviceModule>().UpdateDeviceInfo(await LocalStorage.GetDeviceUniqueID(), Globals.GetDeviceInfo());
				}
				if (NotificationsSetting.NotificationsEnabled)
				{
					await LocalStorage.DisableNotification(false);
				}

				var deviceUniqueID = await LocalStorage.GetDeviceUniqueID();
				await ApiProvider.Get<IDeviceModule>().SaveNotificationSettings(deviceUniqueID, NotificationsSetting);
				ShowNotify.DisplayToast("Sattings Saved");
			}
			catch (GarsaLix.ApiResponseException ex)
			{
				await Application.Current.MainPage?.DisplayAlert("Error", ex.Message, "OK");
				return;
			}
			catch (Exception)
			{
				await Application.Current.MainPage?.DisplayAlert("Error", "An error has occurred", "OK");
				return;
			}
			finally
			{
				IsLoading = false;

			}
		});
	}
}
