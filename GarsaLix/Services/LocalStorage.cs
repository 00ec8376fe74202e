/*
 * Persists tokens, the device ID and notification settings in Xamarin.Essentials SecureStorage,
 * each under its own fixed key. Readers return null or false when storage throws, so callers see a
 * storage error the same way as an absent value. Failed token and device-ID saves show an alert on
 * the current main page, while failed notification saves are ignored. Clearing tokens with
 * DeleteCredentials makes IsAutoLogin return false afterwards.
 */
using Xamarin.Essentials;

using Xamarin.Forms;
using System;
using System.Threading.Tasks;

namespace GarsaLix.Services
{
    public static class LocalStorage
    {
        /// <summary>
        /// Storage keys; renaming one hides values already saved under the old key from these
        /// methods.
        /// </summary>
        private const string DEVICE_UNIQUE_ID = "device-unique-id";
        private const string AUTH_TOKEN = "auth-token";
        private const string REFRESH_TOKEN = "refresh-token";
        private const string AUTO_LOGIN = "auto-login";
        private const string NOTIFY_TOKEN = "notify-token";
        private const string DISABLE_NOTIFY = "disable-notify";

        public static async Task<string> GetAuthToken()
        {
            try
            {
                // SecureStorage yields null for a key that was never set, the same result as a
                // failed read.
                return await SecureStorage.GetAsync(AUTH_TOKEN);
            }
            catch
            {
                return null;
            }
        }

        public static async Task SaveAuthToken(string authToken)
        {
            try
            {
                // The caller is not told of a failed write; the only sign is the alert.
                await SecureStorage.SetAsync(AUTH_TOKEN, authToken);
            }
            catch
            {
                await Application.Current.MainPage?.DisplayAlert("Error", "An error has occurred", "OK");
            }
        }

        public static async Task<string> GetRefreshToken()
        {
            try
            {
                return await SecureStorage.GetAsync(REFRESH_TOKEN);
            }
            catch
            {
                return null;
            }
        }

        public static async Task SaveRefreshToken(string refreshToken)
        {
            try
            {
                await SecureStorage.SetAsync(REFRESH_TOKEN, refreshToken);
            }
            catch
            {
                await Application.Current.MainPage?.DisplayAlert("Error", "An error has occurred", "OK");
            }
        }

        public static async Task<string> GetDeviceUniqueID()
        {
            try
            {
                return await SecureStorage.GetAsync(DEVICE_UNIQUE_ID);
            }
            catch
            {
                return null;
            }
        }

        public static async Task SaveDeviceUniqueID(string deviceUniqueID)
        {
            try
            {
                await SecureStorage.SetAsync(DEVICE_UNIQUE_ID, deviceUniqueID);
            }
            catch
            {
                await Application.Current.MainPage?.DisplayAlert("Error", "An error has occurred", "OK");
            }
        }

        public static async Task<bool> IsAutoLogin()
        {
            try
            {
                // Auto-login is inferred from a stored refresh token; an empty string counts as
                // absent.
                return !string.IsNullOrEmpty(await LocalStorage.GetRefreshToken());
            }
            catch
            {
                return false;
            }
        }

        public static bool DeleteCredentials()
        {
            // The non-short-circuit & removes the refresh token even when no auth token is stored;
            // true only when both were removed.
            return SecureStorage.Remove(AUTH_TOKEN) & SecureStorage.Remove(REFRESH_TOKEN);
        }

        public static bool DeleteDeviceUniqueID()
        {
            // True only when a stored ID was actually removed.
            return SecureStorage.Remove(DEVICE_UNIQUE_ID);
        }

        public static async Task DisableNotification(bool disable)
        {
            try
            {
                // Stored as bool.ToString text, "True" or "False".
                await SecureStorage.SetAsync(DISABLE_NOTIFY, disable.ToString());
            }
            catch
            {
            }
        }
        public static async Task<bool> IsNotificationSettingDisabled()
        {
            try
            {
                // A missing key falls back to "false". Convert.ToBoolean accepts "true"/"false" in
                // any letter case, and other text throws FormatException, which the catch turns
                // into false.
                return Convert.ToBoolean(await SecureStorage.GetAsync(DISABLE_NOTIFY) ?? "false");
            }
            catch
            {
                return false;
            }
        }

        public static async Task SaveNotificationToken(string token)
        {
            try
            {
                // Unlike the token saves, a failure here is ignored and shows no alert.
                await SecureStorage.SetAsync(NOTIFY_TOKEN, token);
            }
            catch
            {
            }
        }

        public static async Task<string> GetNotificationToken()
        {
            try
            {
                return await SecureStorage.GetAsync(NOTIFY_TOKEN);
            }
            catch
            {
                return null;
            }
        }
    }
}
