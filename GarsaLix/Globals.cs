/*
 * Holds app-wide static state that other code reads and writes directly: the selected and
 * production crop years, the huller and handler IDs, the refresh token, and device and
 * notification details. IsPriorYear, DeviceType and Platform are computed each time they are read.
 * GetDeviceInfo combines the current notification token with the device name and OS version string
 * into one object.
 */
namespace GarsaLix
{
    using Plugin.PushNotification.Abstractions;
    using Services;
    using Xamarin.Essentials;
    using Xamarin.Forms;
    public static class Globals
    {
        #region BaseShellVariables
        public static int CropYear { set; get; }
        public static int ProductionCropYear { set; get; }
        public static int HullerID { get; set; }
        public static int HandlerID { get; set; }
        /// <summary>
        /// True whenever the two years differ. It is false when both still hold the default 0.
        /// </summary>
        public static bool IsPriorYear => ProductionCropYear != CropYear;
        public static string AppVersion { get; set; }
        /// <summary>
        /// Only iOS maps to 2; every other platform, not just Android, falls through to 1.
        /// </summary>
        public static int DeviceType
        {
            get
            {
                if (DeviceInfo.Platform == DevicePlatform.iOS)
                    return 2; // DB:  2 = iOs
                else
                    return 1; //DB:  1 = Android (hopefully, for the time being)
            }
        }
        public static string SmallLogoPath { get; set; }
        public static string Name { get; set; }
        public static string RefreshToken { get; set; }
        #endregion

        #region DeviceInfo
        /// <summary>
        /// Any platform that is not Android is reported as "iOS".
        /// </summary>
        public static string Platform
        {
            get
            {
                if (DeviceInfo.Platform == DevicePlatform.Android)
                    return "Android";
                else return "iOS";
            }
        }
        public static string OSVersion { get; set; }
        public static string Manufacturer { get; set; }
        public static string DeviceModel { get; set; }
        public static bool IsNewNotificationToken { get; set; } = false;
        /// <summary>
        /// Holds the literal "token" until a real token is assigned, and GetDeviceInfo sends
        /// whatever value is held here.
        /// </summary>
        public static string NotificationToken { get; set; } = "token";
        public static bool IsAppInForeground { get; set; } = false;
        #endregion

        /// <summary>
        /// Passes the text straight to the library's LegacyDecryption and adds nothing of its own.
        /// </summary>
        public static string GetLegacyDecryptedText(string encryptedText)
        {
            return MIVETIX.Security.LegacySecurity.LegacyDecryption(encryptedText);
        }

        /// <summary>
        /// Description and OS come from Xamarin.Essentials DeviceInfo, not from the Manufacturer,
        /// DeviceModel or OSVersion properties above.
        /// </summary>
        public static MIVETIX.DataModels.Read.DeviceInfo GetDeviceInfo()
        {
            return new MIVETIX.DataModels.Read.DeviceInfo
            {
                Token = Globals.NotificationToken,
                Description = DeviceInfo.Name,
                OS = DeviceInfo.VersionString
            };

        }
    }
}
