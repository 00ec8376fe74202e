/*
 * Reads, clears and checks a sign-in stored in the private shared preferences file
 * "BriteLorGrowerMobile", and is exposed to shared code through the Xamarin.Forms dependency
 * service. All three methods open that same file and work with the keys "ALUserName", "ALEncrPass"
 * and "DeviceUUID".
 */
using GarsaLix.Droid;
using GarsaLix.Services;
using Android.Content;
using Android.App;

[assembly: Xamarin.Forms.Dependency(typeof(GarsaLix.Droid.LegacyLogin))]
namespace GarsaLix.Droid
{
    public class LegacyLogin : ILegacyLogin
    {
        public LegacyInfo GetLegacyLogin()
        {
            const string filename = "BriteLorGrowerMobile";
            ISharedPreferences pref = Application.Context.GetSharedPreferences(filename, FileCreationMode.Private);
            string username = pref.GetString("ALUserName", "");
            string password = pref.GetString("ALEncrPass", "");
            // Only the password and the device id pass through Globals.GetLegacyDecryptedText; the
            // username is returned as stored.
            string passwordDecrypted = Globals.GetLegacyDecryptedText(password);
            // Unlike the other two keys, a missing DeviceUUID yields null rather than an empty
            // string, and that null goes straight to the decrypt call.
            string uniqueId = Globals.GetLegacyDecryptedText(pref.GetString("DeviceUUID", null));
            return new LegacyInfo()
            {
                Username = username,
                Password = passwordDecrypted,
                UniqueID = uniqueId
            };
        }

        public void DeleteSavedCredentials()
        {
            const string filename = "BriteLorGrowerMobile";
            ISharedPreferences pref = Application.Context.GetSharedPreferences(filename, FileCreationMode.Private);
            ISharedPreferencesEditor editor = pref.Edit();
            // Username and password are overwritten with empty strings rather than removed, and
            // DeviceUUID is left in place; either way UsesOldCredentials then returns false.
            editor.PutString("ALUserName", "");
            editor.PutString("ALEncrPass", "");
            editor.Apply();
        }

        public bool UsesOldCredentials()
        {
            const string filename = "BriteLorGrowerMobile";
            ISharedPreferences pref = Application.Context.GetSharedPreferences(filename, FileCreationMode.Private);
            string username = pref.GetString("ALUserName", "");
            string password = pref.GetString("ALEncrPass", "");
            string uniqueId = pref.GetString("DeviceUUID", null);
            // Tests the stored values before any decryption; all three must be non-empty, so a
            // device id on its own gives false.
            return !string.IsNullOrEmpty(username) && !string.IsNullOrEmpty(password) && !string.IsNullOrEmpty(uniqueId);
        }
    }
}
