/*
 * Runs the start-up sequence shown while the app loads: it checks connectivity, asks the server
 * for a minimum app version and offers a store update, then signs the user in and moves to the
 * home or login page. OnAppearing drives the sequence and calls AuthenticateAndLogin, which checks
 * the portal status and then picks LegacyLogin or StandardLogin depending on whether old saved
 * credentials exist. After login, OnAppearing subscribes push notification handlers. An opened
 * notification goes through OpenNotifications, which repeats the login when the app was not in the
 * foreground and then navigates to a loads or runs page. When the sequence stops early, the page's
 * spinner is hidden and its label tells the user why.
 */
using GarsaLix.Services;
using GarsaLix.Views.Huller;
using System;
using System.Net;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.PushNotification;
using System.Collections.Generic;
using System.Linq;

namespace GarsaLix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoadingPage : ContentPage
    {
        public LoadingPage()
        {
            InitializeComponent ();
        }

        /// <summary>
        /// Returning true marks the back press as handled, so the user can't leave the loading page
        /// with the back button.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        /// <summary>
        /// Nothing awaits this lifecycle override, so its failures are caught here and shown as
        /// alerts. AuthenticateAndLogin catches its own errors, so the push handlers below are
        /// still subscribed after a failed login.
        /// </summary>
        protected override async void OnAppearing()
        {
            try
            {
                // Both full and constrained internet count as online. Any other state stops
                // start-up with the spinner hidden and the message left on the label.
                if (Xamarin.Essentials.Connectivity.NetworkAccess != Xamarin.Essentials.NetworkAccess.Internet && Xamarin.Essentials.Connectivity.NetworkAccess != Xamarin.Essentials.NetworkAccess.ConstrainedInternet)
                {
                    await Application.Current.MainPage?.DisplayAlert("Connection Error", "Please check your internet connection and try again later.", "OK");
                    loadingSpinner.IsEnabled = false; loadingSpinner.IsVisible = false; displayLabel.Text = "Please check your internet connection and try again later.";
                    return;
                }

                // The platform code sent to the server is 2 on Android and 1 on every other
                // platform.
                int os = (Xamarin.Forms.Device.RuntimePlatform == "Android" ? 2 : 1);
                string minimumVersion = null;
                try
                {
                    minimumVersion = await ApiProvider.Get<MIVETIX.Api.General.IDeviceModule>().GetAppMinimumVersion(os);
                }
                catch (Exception versionEx)
                {
                    // Without a minimum version there is no update prompt, and start goes on to login.
                    ErrorHandling.Log(versionEx);
                }

                // Versions compare part by part, whatever the device's culture: "2.3" below "2.4",
                // or "1.9" below "1.10", triggers the prompt. One that is not a version skips it.
                if (Version.TryParse(Globals.AppVersion, out Version appVersion) && Version.TryParse(minimumVersion, out Version minVersion) && appVersion < minVersion)
                {
                    // Cancel simply continues. OK opens the store page, and start-up still goes on
                    // to login without waiting for the update.
                    bool result = await Application.Current.MainPage.DisplayAlert("Update Available", "There is a newer update available would you like to update?", "OK", "Cancel");
                    if (result)
                    {
                        string url = string.Empty;

                        // The store link is chosen by platform: Android gets the Google Play page,
                        // and any other platform gets the App Store page.
                        if (Device.RuntimePlatform == "Android")
                        {
                            url = "https://play.google.com/store/apps/details?id=com.example.mobilegrower";
                        }
                        else
                        {
                            url = "https://itunes.apple.com/us/app/grower-mobile/id000000000?ls=1&mt=8";
                        }

                        await Xamarin.Essentials.Launcher.OpenAsync(new Uri(url));
                    }
                }

                // Login runs before the push handlers are attached, so a notification opened
                // during login is not routed by these handlers.
                await AuthenticateAndLogin();


                // Each new push token is sent to the server through NotificationHandler.
                CrossPushNotification.Current.OnTokenRefresh += async (s, p) =>
                {
                    await NotificationHandler.RegisterNotificationToken(p.Token);
                };

                CrossPushNotification.Current.OnNotificationReceived += async (s, p) =>
                {
                    // clear all notifications unless auto login is on
                    // Notifications are cleared only when auto-login is off. With auto-login on,
                    // they stay in the tray so they can be opened later.
                    if (!await LocalStorage.IsAutoLogin())
                        CrossPushNotification.Current.ClearAllNotifications();
                };

                CrossPushNotification.Current.OnNotificationAction += (s, p) =>
                {

                };

                // The data dictionary of an opened notification is what OpenNotifications uses to
                // pick a page.
                CrossPushNotification.Current.OnNotificationOpened += (s, p) =>
                {
                    OpenNotifications(p.Data);
                };


            }
            catch (ApiResponseException apiEx)
            {
                // A 401 means the saved session is no longer accepted, so the user is sent to the
                // login page. Other API errors leave the user on this page after the alert.
                await Application.Current.MainPage?.DisplayAlert("Error", "An error has occurred", "OK");
                ErrorHandling.Log(apiEx, nameof(AuthenticateAndLogin));
                if (apiEx?.StatusCode == HttpStatusCode.Unauthorized)
                {
                    await Shell.Current.GoToAsync("//LoginPage");
                }
            }
            catch (Exception ex)
            {
                await Application.Current.MainPage?.DisplayAlert("Error", "An error occurred while authenticating, please try again", "OK");
                ErrorHandling.Log(ex, nameof(AuthenticateAndLogin));
            }       
        }

        /// <summary>
        /// Started from the notification event without being awaited. It checks the stored token,
        /// re-runs login when needed, then routes by notification type.
        /// </summary>
        private async void OpenNotifications(IDictionary<string,object> data)
        {
            string authToken = await LocalStorage.GetAuthToken();
            if (authToken != null)
            {
                TokenSecurity.IsTokenValid(authToken);
            }

            // Coming from background or app closed 
            if (!Globals.IsAppInForeground)
            {
                // From the background or a closed app, the full login runs first so the session
                // and API token are set before navigating.
                await AuthenticateAndLogin();
            }
                      
            // On iOS nothing is navigated here, and the method stops after the login step.
            if(Device.RuntimePlatform == "iOS")
            {
                return;
            }

            // Only payloads with NotificationType are routed. When it is present, the GrowerID,
            // CropYear, HullerID and GrowerName keys must be present too, because they are read
            // through the indexer.
            if (data.ContainsKey("NotificationType"))
            {
                object growerID = data["GrowerID"];
                object year = data["CropYear"];
                object hullerID = data["HullerID"];
                // The name is escaped with EscapeDataString below because it goes into a query
                // string; for example "A & B" becomes "A%20%26%20B".
                string name = (string)data["GrowerName"];

                // Convert.ToInt32 accepts the type as a boxed number or a numeric string. A
                // load-weighed type opens the loads page, a run-weighed type opens the runs page,
                // and any other type navigates nowhere.
                if (Convert.ToInt32(data["NotificationType"]) == (int)Common.NotificationType.LoadWeighed)
                {
                    await Shell.Current.GoToAsync($"Huller/{nameof(LoadsPage)}?growerID={growerID}&hullerID={hullerID}&cropYear={year}&growerName={System.Uri.EscapeDataString(name)}");
                }
                else
                {
                    if (Convert.ToInt32(data["NotificationType"]) == (int)Common.NotificationType.RunWeighed)
                        await Shell.Current.GoToAsync($"Huller/{nameof(RunsPage)}?growerID={growerID}&hullerID={hullerID}&cropYear={year}&growerName={System.Uri.EscapeDataString(name)}");
                }
            }
        }

        /// <summary>
        /// Signs in with credentials kept from the older login scheme and exchanges the returned
        /// refresh token and device ID for an auth token. All tokens are then saved locally and in
        /// Globals.
        /// </summary>
        private async Task LegacyLogin()
        {
            try
            {
                LegacyInfo cred = Services.LegacyLogin.GetLegacyLoginCredentials();
                var user = await ApiProvider.Get<MIVETIX.Api.General.ILoginModule>().LegacyLogin(cred.Username, cred.Password, cred.UniqueID);
                string authToken = await ApiProvider.Get<MIVETIX.Api.General.ILoginModule>().RequestAuthToken(user.DeviceUniqueID, user.RefreshToken);

                // The token is set on ApiProvider before it is saved and before GetUserFullName,
                // the later API call in this method.
                ApiProvider.SetAuthToken(authToken);
                await LocalStorage.SaveAuthToken(authToken);

                await LocalStorage.SaveNotificationToken(user.NotificationToken);
                await LocalStorage.SaveRefreshToken(user.RefreshToken);
                await LocalStorage.SaveDeviceUniqueID(user.DeviceUniqueID);

                Globals.RefreshToken = user.RefreshToken;
                Globals.Name = await ApiProvider.Get<MIVETIX.Api.General.ILoginModule>().GetUserFullName(user.RefreshToken);
                await Shell.Current.GoToAsync("///HomePage");
            }
            catch (Exception e)
            {
                // Any failure in the legacy sequence is logged and falls back to the login page.
                ErrorHandling.Log(e);
                await Shell.Current.GoToAsync("//LoginPage");
            }
            finally
            {
                // The old credentials are removed whether login succeeded or not, so they are used
                // only on this attempt.
                Services.LegacyLogin.RemoveSavedCredentials();
            }
        }

        /// <summary>
        /// Shared by OnAppearing and OpenNotifications. It repeats the connectivity check because
        /// the notification path reaches it without passing the check in OnAppearing.
        /// </summary>
        private async Task AuthenticateAndLogin()
        {
            try
            {
                if (Xamarin.Essentials.Connectivity.NetworkAccess != Xamarin.Essentials.NetworkAccess.Internet && Xamarin.Essentials.Connectivity.NetworkAccess != Xamarin.Essentials.NetworkAccess.ConstrainedInternet)
                {
                    await Application.Current.MainPage?.DisplayAlert("Connection Error", "Please check your internet connection and try again later.", "OK");
                    loadingSpinner.IsEnabled = false; loadingSpinner.IsVisible = false; displayLabel.Text = "Please check your internet connection and try again later.";
                    return;
                }

                // Starts as online, so only a false answer or a failed status call stops start-up.
                bool isPortalOnline = true;
                try
                {
                    // Only ApiResponseException is handled here. Any other exception from the
                    // status call reaches the generic catch below and shows the authentication
                    // error alert.
                    isPortalOnline = await ApiProvider.Get<MIVETIX.Api.General.IStatusModule>().GetPortalStatus();
                }
                catch (ApiResponseException statusEx)
                {
                    // a 401 unauthorized error still means the server is online
                    if (statusEx?.StatusCode != HttpStatusCode.Unauthorized)
                        isPortalOnline = false;
                }

                if (!isPortalOnline)
                {
                    await Application.Current.MainPage?.DisplayAlert("Server Maintenance", "The BriteLor Live Data server is currently down for maintenance.  Please try again later.", "OK");
                    loadingSpinner.IsEnabled = false; loadingSpinner.IsVisible = false;
                    displayLabel.Text = "The BriteLor Live Data server is currently down for maintenance. Please try again later.";
                    return;
                }

                // The spinner is shown again here because an earlier failed attempt may have
                // hidden it.
                loadingSpinner.IsVisible = true; loadingSpinner.IsEnabled = true;
                displayLabel.Text = "Loading ...";

                // Saved old-scheme credentials take precedence over standard login.
                if (Services.LegacyLogin.UsesOldLogin())
                    await LegacyLogin();
                else
                    await StandardLogin();
            }
            catch (ApiResponseException apiEx)
            {
                await Application.Current.MainPage?.DisplayAlert("Error", "An error has occurred", "OK");
                ErrorHandling.Log(apiEx);
                if (apiEx?.StatusCode == HttpStatusCode.Unauthorized)
                {
                    await Shell.Current.GoToAsync("//LoginPage");
                }
            }
            catch (Exception ex)
            {
                await Application.Current.MainPage?.DisplayAlert("Error", "An error occurred while authenticating, please try again", "OK");
                ErrorHandling.Log(ex);
            }
        }

        /// <summary>
        /// Uses the refresh token and device ID saved on the device to restore a session without
        /// asking for credentials.
        /// </summary>
        private async Task StandardLogin()
        {
            // A locally saved refresh token wins, and Globals.RefreshToken is used only when
            // storage returns null.
            string refreshToken = await LocalStorage.GetRefreshToken() ?? Globals.RefreshToken;

            string deviceUniqueID = await LocalStorage.GetDeviceUniqueID();

            string authToken = await LocalStorage.GetAuthToken();
            // A missing token counts as invalid without calling IsTokenValid.
            bool isTokenValid = authToken != null && TokenSecurity.IsTokenValid(authToken);

            // The auto-login setting is read only when both values exist. A missing value, or
            // auto-login being off, sends the user to the login page.
            if (refreshToken == null || deviceUniqueID == null || !await LocalStorage.IsAutoLogin())
            {
                await Shell.Current.GoToAsync("//LoginPage");
            }
            else
            {
                if (authToken == null || !isTokenValid)
                {
                    // This request uses the locals, so the Globals fallback for the refresh token
                    // reaches this call.
                    authToken = await ApiProvider.Get<MIVETIX.Api.General.ILoginModule>().RequestAuthToken(deviceUniqueID, refreshToken);
                    // The new token is set on ApiProvider and saved, so a later launch can reuse
                    // it while IsTokenValid accepts it.
                    ApiProvider.SetAuthToken(authToken);
                    await LocalStorage.SaveAuthToken(authToken);
                }
                else
                {
                    // A stored token that still passes validation is reused without a server call.
                    ApiProvider.SetAuthToken(authToken);
                }

                // get the username and device info
                Globals.Name = await ApiProvider.Get<MIVETIX.Api.General.ILoginModule>().GetUserFullName(refreshToken);
                // Device details and the stored notification token are placed in Globals before
                // the server update below. A missing notification token becomes an empty string.
                Globals.DeviceModel = Xamarin.Essentials.DeviceInfo.Model;
                Globals.Manufacturer = Xamarin.Essentials.DeviceInfo.Manufacturer;
                Globals.OSVersion = Xamarin.Essentials.DeviceInfo.Version.ToString();
                Globals.NotificationToken = await LocalStorage.GetNotificationToken() ?? string.Empty;

                // update the device info on the server
                await ApiProvider.Get<MIVETIX.Api.General.IDeviceModule>().UpdateDeviceInfo(deviceUniqueID, Globals.GetDeviceInfo());

                // Notification registration runs after the device update and before navigating
                // home.
                await NotificationHandler.UserNotificationRegistration();
                
                await Shell.Current.GoToAsync("///HomePage");
            }
        }
    }
}
