/*
 * Signs the user in. LoginCommand checks that name and password are present, then Login
 * authenticates either as a new device or as one already known by its stored unique ID. It trades
 * the refresh token for an auth token and keeps both. It then fills the user's name and device
 * details in Globals, updates the device record, registers for notifications and opens the home
 * page. Failures are reported through ErrorLabel, and IsLoading is true only while Login runs.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using MIVETIX.Api;
using MIVETIX.Api.General;
using GarsaLix.Services;
using Plugin.PushNotification;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace GarsaLix.ViewModels
{
    public class LoginViewModel : BaseViewModel
    {
        private string userName;
        private string errorLabel;

        public string UserName
        {
            get { return userName; }
            set
            {
                if (string.Equals(this.UserName, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.userName = value;
                this.NotifyPropertyChanged(nameof(this.UserName));
            }
        }

        public bool AutoLogin
        {
            get { return autoLogin; }
            set
            {
                if (this.AutoLogin == value)
                {
                    return;
                }

                this.autoLogin = value;
                this.NotifyPropertyChanged(nameof(this.AutoLogin));
            }
        }

        /// <summary>
        /// Defaults to true, so the refresh token is saved to LocalStorage unless the user turns
        /// this off.
        /// </summary>
        private bool autoLogin = true;

        public LoginViewModel()
        {            
        }

        public string ErrorLabel
        {
            get { return errorLabel; }
            set
            {
                if (string.Equals(this.ErrorLabel, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.errorLabel = value;
                this.NotifyPropertyChanged(nameof(this.ErrorLabel));
            }
        }

        #region Login Logic

        private bool ValidateCredentials(String userName, String psw)
        {
            // Whitespace counts as empty, so a password of "   " fails here without any server
            // call.
            if (String.IsNullOrWhiteSpace(userName) || String.IsNullOrWhiteSpace(psw))
            {
                ErrorLabel = "Invalid username/password combination";
                return false;
            }
            else return true;
        }

        #endregion


        #region Commands

        /// <summary>
        /// Each read builds a new Command. Its parameter must be the password Entry, whose Text is
        /// read when the command runs. ErrorLabel is cleared first so an old message does not
        /// linger.
        /// </summary>
        public ICommand LoginCommand => new Command(async (p) =>
        {
            ErrorLabel = null;
            var pass = p as Entry;
            if (!ValidateCredentials(UserName, pass.Text))
            {
                return;
            }

            await Login(UserName, pass.Text);
        });

        public ICommand ForgotPasswordCommand => new Command(async () =>
        {
            // DisplayAlert returns true only when the accept button is pressed; cancelling does
            // nothing.
            if (await Application.Current.MainPage?.DisplayAlert("Reset Password", "To reset your password, contact your Huller/Handler or visit the BriteLor Grower Portal link below", "BriteLor", "Cancel"))
            {
                try
                {
                    await Browser.OpenAsync("https://growerportal.example/portals/grower/forgotPassword.php", BrowserLaunchMode.SystemPreferred);
                }
                catch (Exception)
                {
                    await Application.Current.MainPage?.DisplayAlert("Error", "An error has occurred", "OK");
                }
            }
        });

        #endregion

        #region Functions

        /// <summary>
        /// Registers only when no push token exists yet. Android asks the user first; other
        /// platforms register without asking.
        /// </summary>
        private async Task UserNotificationRegistration()
        {

            if (String.IsNullOrEmpty(CrossPushNotification.Current.Token))
            {
                if (Device.RuntimePlatform == "Android")
                {
                    if (await Application.Current.MainPage?.DisplayAlert("Enable Notifications?", "Would you like to receive notifications from BriteLor?", "YES", "NO"))
                    {
                        CrossPushNotification.Current.RegisterForPushNotifications();
                    }
                }
                else
                {
                    CrossPushNotification.Current.RegisterForPushNotifications();
                }
            }
        }

        private async Task Login(string username, string password)
        {
            try
            {
                IsLoading = true;

                string refreshToken = string.Empty;
                string deviceUniqueID = await LocalStorage.GetDeviceUniqueID();

                // No stored device ID means first login on this device. The server returns a new
                // ID and a refresh token, and saving the ID makes later logins take the
                // existing-device branch.
                if (deviceUniqueID is null)
                {
                    var result = await ApiProvider.Get<ILoginModule>().NewDeviceLogin(username, password, Globals.DeviceType, Globals.GetDeviceInfo());
                    refreshToken = result.RefreshToken;

                    await LocalStorage.SaveDeviceUniqueID(result.DeviceUniqueID);
                    deviceUniqueID = result.DeviceUniqueID;

                    string authToken = await ApiProvider.Get<ILoginModule>().RequestAuthToken(deviceUniqueID, refreshToken);
                    // The auth token is set on ApiProvider before the later calls in this method
                    // run.
                    ApiProvider.SetAuthToken(authToken);

                    await LocalStorage.SaveAuthToken(authToken);
                }
                else
                {
                    refreshToken = await ApiProvider.Get<ILoginModule>().ExistingDeviceLogin(username, password, deviceUniqueID, Globals.GetDeviceInfo());

                    string authToken = await ApiProvider.Get<ILoginModule>().RequestAuthToken(deviceUniqueID, refreshToken);
                    ApiProvider.SetAuthToken(authToken);

                    await LocalStorage.SaveAuthToken(authToken);
                }

                // With AutoLogin off, the refresh token stays in Globals and is not written to
                // LocalStorage.
                if (AutoLogin)
                {
                    await LocalStorage.SaveRefreshToken(refreshToken);
                }
                else
                {
                    Globals.RefreshToken = refreshToken;
                }

                Globals.Name = await ApiProvider.Get<ILoginModule>().GetUserFullName(refreshToken);
                Globals.DeviceModel = DeviceInfo.Model;
                Globals.Manufacturer = DeviceInfo.Manufacturer;
                Globals.OSVersion = DeviceInfo.Version.ToString();
                // Falls back to an empty string when no notification token is stored.
                Globals.NotificationToken = await LocalStorage.GetNotificationToken() ?? String.Empty;

                // Called only after the device fields above are filled in Globals.
                await ApiProvider.Get<IDeviceModule>().UpdateDeviceInfo(deviceUniqueID, Globals.GetDeviceInfo());

                await NotificationHandler.UserNotificationRegistration();

                // The "///" prefix makes this an absolute Shell route, replacing the login page in
                // the navigation stack.
                await Shell.Current.GoToAsync("///HomePage");

            }
            catch (GarsaLix.ApiResponseException ex)
            {
                // Server-reported errors show their own message; anything else gets a generic text
                // and is logged.
                ErrorLabel = ex.Message;
            }
            catch (Exception ex)
            {

                ErrorLabel = "An error occurred while authenticating, please try again";
                Services.ErrorHandling.Log(ex);
            }
            finally
            {
                IsLoading = false;
            }
        }

        #endregion
    }
}
