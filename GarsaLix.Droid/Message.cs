/*
 * Shows a short Android toast for shared code, using the application context so no activity is
 * needed.
 */
using GarsaLix.Services;
using Android.App;
using Android.Widget;

[assembly: Xamarin.Forms.Dependency(typeof(GarsaLix.Droid.Message))]
namespace GarsaLix.Droid
{
    public class Message : IMessage
    {
        public void DisplayToast(string message)
        {
            Toast.MakeText(Application.Context, message, ToastLength.Short).Show();
        }
    }
}
