/*
 * Starts the Xamarin.Forms app from the single launcher activity. It applies the main theme, hooks
 * process-wide exception logging, hands each HTTP service its own HttpClient, initialises
 * Xamarin.Essentials and then Forms, and finally loads App. Push notification intents go to the
 * plugin both at launch and when the running activity receives a new intent, and permission
 * results are forwarded to Essentials.
 */
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Net;
using GarsaLix.Services;
using Xamarin.Android.Net;
using Javax.Net.Ssl;
using Java.Security.Cert;
using System.Linq;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace GarsaLix.Droid
{
    /// <summary>
    /// SingleTask keeps one instance, so later launches arrive through OnNewIntent; the listed
    /// configuration changes do not recreate the activity on rotation or resize.
    /// </summary>
    [Activity(Label = "BriteLor", Icon = "@mipmap/icon", Theme = "@style/LaunchTheme", LaunchMode = LaunchMode.SingleTask, MainLauncher = true, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public class MainActivity : global::Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            // These layout resources must be set before base.OnCreate, which uses them to build
            // the tab bar and toolbar.
            TabLayoutResource = Resource.Layout.Tabbar;
			ToolbarResource = Resource.Layout.Toolbar;
			
			// Replaces LaunchTheme from the attribute with the main theme before the base class
			// creates its views.
			base.SetTheme(GarsaLix.Droid.Resource.Style.MainTheme);
            base.OnCreate(savedInstanceState);

            // Both handlers are registered before App is loaded, so failures during startup are
            // logged too.
            AppDomain.CurrentDomain.UnhandledException += CurrentDomainOnUnhandledException;

            TaskScheduler.UnobservedTaskException += TaskSchedulerOnUnobservedTaskException;

            // ApiProvider and HandlerApiRequest each receive a separate HttpClient instance.
            var client = new HttpClient();
            ApiProvider.InitializePlatform(client);

            HandlerApiRequest.InitializePlatform(new HttpClient());

            // Essentials is initialised before Forms and before App is constructed, so shared code
            // can use it from the start.
            Xamarin.Essentials.Platform.Init(this, savedInstanceState);
            global::Xamarin.Forms.Forms.Init(this, savedInstanceState);
            LoadApplication(new App());

            // Handles the intent that started the activity, such as a tap on a notification while
            // the app was not running.
            Plugin.PushNotification.PushNotificationManager.ProcessIntent(this, Intent);
        }

        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            Plugin.PushNotification.PushNotificationManager.ProcessIntent(this, intent);
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            // Without this forwarding, permission requests made through Xamarin.Essentials would
            // never complete.
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }


        static void CurrentDomainOnUnhandledException(object sender, UnhandledExceptionEventArgs unhandledExceptionEventArgs)
        {
            // ExceptionObject is cast with as, so a thrown object that is not an Exception becomes
            // a null inner exception; the message names which hook fired.
            var exp = new Exception("CurrentDomainOnUnhandledException",
                unhandledExceptionEventArgs.ExceptionObject as Exception);
            LogUnhandledException(exp);
        }

        static void LogUnhandledException(Exception ex)
        {
            // Any failure inside the logger is swallowed so the handler itself never throws.
            try
            {
                ErrorHandling.Log(ex);
            }
            catch { }
        }

        static void TaskSchedulerOnUnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs unobservedTaskExceptionEventArgs)
        {
            var ex = new Exception("TaskSchedulerOnUnobservedTaskException", unobservedTaskExceptionEventArgs.Exception);
            LogUnhandledException(ex);
        }

        internal class IgnoreSSLClientHandler : AndroidClientHandler
        {
            protected override SSLSocketFactory ConfigureCustomSSLSocketFactory(HttpsURLConnection connection)
            {
                // Trust all certificates
                return Android.Net.SSLCertificateSocketFactory.GetInsecure(0, null);
            }

            protected override IHostnameVerifier GetSSLHostnameVerifier(HttpsURLConnection connection)
                => new PinnedCertVerification();
        }

        internal class PinnedCertVerification : Java.Lang.Object, IHostnameVerifier
        {
            const string PUBLIC_KEY = "MIIBIjANBgkqhkiG9w0BAQEFAAOCAQ8AMIIBCgKCAQEAxb5ReHBTlDmO33Yryol8q4JyQyLzLmDjSM5RGxHPrHs6IcPYBd1Z4dmfax292/Dbxuflg5dtxbiEWFtyFMGWUfPnev5vOJtbKDVTEySJF7e1ugE0c/eB48cvsY4XfrtLus873ilhb+b6cWgiuLIBKvldh/1HwBbRDXR1/ZO4wnQN1C7HCJBSfurD7jkMdiKi/GKdjLIecX6OQhukGon1YGHvVJlLpwgZ/zUdkUq2wAW0GIZoe8Iu7pXFIaA20cVyGeM37B8ZL3/aVsxycm+9MJIS5HN/FJJ3swIoRLQu6GAFODisW6mQBQah0H68Y/SGPI5Wyr70B8oHr/xbTJTpmQIDAQAB";

            public bool Verify(string hostname, ISSLSession session)
            {
                var peerCertificates = session.GetPeerCertificates();
                return peerCertificates.Count() == 1 && Convert.ToBase64String(peerCertificates[0].PublicKey.GetEncoded()) == PUBLIC_KEY;
            }
        }
    }
}
