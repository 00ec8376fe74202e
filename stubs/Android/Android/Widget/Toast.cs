// Stand-in for Android.Widget.Toast (Mono.Android): a shown toast appears under the device's
// screen as "TOAST <text>".
using Android.Content;

namespace Android.Widget
{
    public enum ToastLength
    {
        Short = 0,
        Long = 1,
    }

    public class Toast : Java.Lang.Object
    {
        readonly string text;

        Toast(string text)
        {
            this.text = text;
        }

        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text);

        public void Show() => StandIn.DeviceState.Show("TOAST " + text);
    }
}
