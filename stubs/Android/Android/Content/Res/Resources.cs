// Stand-in for Android.Content.Res.Resources and Configuration (Mono.Android): the device's
// configuration, with the user's font scale at 1 (the default text size).
namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        public static Resources System { get; } = new Resources();

        public Configuration Configuration { get; } = new Configuration();
    }

    public class Configuration : Java.Lang.Object
    {
        public float FontScale { get; set; } = 1f;
    }
}
