// Stand-in for Xamarin.Forms.Platform.Android.FormsAppCompatActivity: the activity that hosts a
// Xamarin.Forms Application. LoadApplication hands the app to the headless platform
// (FormsPlatform.cs), which shows its pages and dialogs on the stand-in device; the activity's
// start (OnStart after OnCreate) sends the app's OnStart.
using Android.Content;
using Android.OS;

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : AndroidX.AppCompat.App.AppCompatActivity
    {
        public static int TabLayoutResource { get; set; }

        public static int ToolbarResource { get; set; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        protected void LoadApplication(Application application)
        {
            FormsPlatform.Load(this, application);

            // Android starts the activity (OnStart) right after OnCreate returns; Forms then sends
            // the app's OnStart.
            MainLooper.Current.Post(FormsPlatform.Start);
        }

        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
        }
    }
}
