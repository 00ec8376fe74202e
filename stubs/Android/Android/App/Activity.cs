// Stand-in for Android.App.Activity (Mono.Android). The device creates the activity, sets its
// Intent and calls OnCreate(null); a later intent (a tapped notification) arrives through OnNewIntent.
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;

namespace Android.App
{
    public class Activity : Context
    {
        public Intent Intent { get; set; } = new Intent();

        /// <summary>No window is drawn on this device, so the theme changes nothing.</summary>
        public virtual void SetTheme(int resId)
        {
        }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnNewIntent(Intent intent)
        {
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
        }

        /// <summary>Stand-in only: what Android does to start the activity (OnCreate).</summary>
        public void PerformCreate(Bundle savedInstanceState) => OnCreate(savedInstanceState);

        /// <summary>
        /// Stand-in only: what Android does to deliver a new intent to the running activity (as on
        /// Android, the Intent property keeps the intent that started it).
        /// </summary>
        public void PerformNewIntent(Intent intent) => OnNewIntent(intent);
    }
}
