/*
 * Backs the settings screen. It opens external web pages in a browser, shows the sources page,
 * opens the notification settings once the device allows notifications, clears saved credentials,
 * and exposes the app version. The browser and credential commands catch exceptions and show an
 * alert instead.
 */
using MIVETIX.Api.General;
using MIVETIX.DataModels.Read;
using GarsaLix.Services;
using GarsaLix.Views;
using Plugin.PushNotification;
using System;
using System.Linq;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace GarsaLix.ViewModels
{
	public class SettingsViewModel : BaseViewModel
	{
		public SettingsViewModel()
		{
			Title = "Settings";
		}
		/// <summary>
		/// Gets the command that is excuted when the Opens the BriteLor Website
		/// </summary>
		public ICommand OpenBriteLorWebsiteCommand => new Command(async () =>
		{
			try
			{
				// BrowserLaunchMode.SystemPreferred lets the platform use an in-app browser where
				// one is available, and the default browser otherwise.
				await Browser.OpenAsync("https://britelor.example", BrowserLaunchMode.SystemPreferred);
			}
			catch (Exception)
			{
				await Application.Current.MainPage?.DisplayAlert("Error", "An error has occurred", "OK");
			}

			return;
		});

		/// <summary>
		/// Gets the command that is excuted when the Opens the BriteLor privacy website
		/// </summary>
		public ICommand OpenBriteLorPrivacyPolicyCommand => new Command(async () =>
		{
			try
			{
				await Browser.OpenAsync("https://britelor.example/privacy/mobile.php", BrowserLaunchMode.SystemPreferred);
			}
			catch (Exception)
			{
				await Application.Current.MainPage?.DisplayAlert("Error", "An error has occurred", "OK");
			}

			return;
		});

		public ICommand ShowSourcesCommand => new Command(async () =>
		{
			await Application.Current.MainPage.Navigation.PushAsync(new SourcesPage());
			return;
		});
		public ICommand ShowNotificationsCommand => new Command(async () =>
		{
			// The device-level notification setting is checked first through the platform
			// INotification service. If it is off, the user is told to enable it, and the
			// notifications page is not opened.
			if (!DependencyService.Get<INotification>().CheckNotificationsEnabled())
			{
				await Application.Current.MainPage?.DisplayAlert("Check Device Settings", "Your devices settings are not set to receive notifications from BriteLor. \n Go to Settings->Notifications->BriteLor Mobile on your device and enable notifications", "OK");
				return;
			}
			else
			{
				await Shell.Current.GoToAsync($"{nameof(NotificationsPage)}");
			}
		});

		public ICommand ClearCredentialsCommand => new Command(async () =>
		{
			// Nothing happens unless the user answers Yes.
			if (await Application.Current.MainPage.DisplayAlert("Confirmation", "Are you sure you would like to continue?", "Yes", "No"))
			{
				try
				{
					IsLoading = true;
					// Credentials are deleted locally before any server call. If a later step
					// fails, they are still gone, but the server-side notification settings may
					// stay as they were.
					LocalStorage.DeleteCredentials();
					var deviceUniqueId = await LocalStorage.GetDeviceUniqueID();
					var notificationsSetting = await ApiProvider.Get<IDeviceModule>().GetNotificationSettings(deviceUniqueId);
					// Notifications are switched off both overall and for each type, the device
					// unregisters from push, and the result is saved. This matches the rule in
					// NotificationsViewModel that notifications need saved credentials.
					notificationsSetting.NotificationsEnabled = false;
					notificationsSetting.Notifications.ToList().ForEach(delegate (NotificationType notify)
					{
						notify.NotificationEnabled = false;
					});
					CrossPushNotification.Current.UnregisterForPushNotifications();
					await ApiProvider.Get<IDeviceModule>().SaveNotificationSettings(deviceUniqueId, notificationsSetting);
					await Application.Current.MainPage.DisplayAlert("Success", "You will be prompted to enter credentials next time you open the app.", "ok");
				}
				catch (GarsaLix.ApiResponseException)
				{
					// API errors get a generic message here and are not logged, unlike the other
					// exceptions below.
					await Application.Current.MainPage?.DisplayAlert("Error", "An error has occurred", "OK");
					return;
				}
				catch (Exception ex)
				{
					await Application.Current.MainPage?.DisplayAlert("Error", "An error has occurred, please try again", "OK");
					ErrorHandling.Log(ex);
					return;
				}
				finally
				{
					IsLoading = false;

				}
			}

		});


		/// <summary>
		/// Read from Globals each time the property is read.
		/// </summary>
		public string AppVersion => Globals.AppVersion;
	}
}
