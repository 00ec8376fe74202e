// Stand-in for Android.Content.Intent (Mono.Android): an intent with string extras, as the device
// hands it to the activity (OnCreate, OnNewIntent) and the push manager reads it.
using Android.OS;

namespace Android.Content
{
    public class Intent : Java.Lang.Object
    {
        public Bundle Extras { get; private set; }

        public string GetStringExtra(string name) => Extras?.GetString(name);

        public Intent PutExtra(string name, string value)
        {
            if (Extras == null)
                Extras = new Bundle();
            Extras.PutString(name, value);
            return this;
        }
    }
}
