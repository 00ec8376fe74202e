// Stand-in for Xamarin.Essentials.Platform (Android): Init remembers the activity the app runs in.
namespace Xamarin.Essentials
{
    public static class Platform
    {
        public static global::Android.App.Activity CurrentActivity { get; private set; }

        public static void Init(global::Android.App.Activity activity, global::Android.OS.Bundle bundle)
        {
            CurrentActivity = activity;
        }

        /// <summary>Essentials asks for no permissions on this device, so no request waits for a result.</summary>
        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, global::Android.Content.PM.Permission[] grantResults)
        {
        }
    }
}
