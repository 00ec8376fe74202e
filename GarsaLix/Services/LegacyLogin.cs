/*
 * Static pass-throughs that resolve the platform's ILegacyLogin implementation from
 * DependencyService on every call, to read, check for and delete saved credentials, which are
 * returned as LegacyInfo.
 */
using Xamarin.Forms;

namespace GarsaLix.Services
{
    public class LegacyInfo
    {
        public string Username { get; set; }
        public string Password { get; set; }
        public string UniqueID { get; set; }
    }

    public static class LegacyLogin
    {
        public static LegacyInfo GetLegacyLoginCredentials()
        {
            return DependencyService.Get<ILegacyLogin>().GetLegacyLogin();
        }

        public static void RemoveSavedCredentials()
        {
           DependencyService.Get<ILegacyLogin>().DeleteSavedCredentials();
        }

        public static bool UsesOldLogin()
        {
            return DependencyService.Get<ILegacyLogin>().UsesOldCredentials();
        }
    }
}
