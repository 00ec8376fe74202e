// Stand-in for AndroidX.Print.PrintHelper (AndroidX): printing a bitmap "prints" its image: the
// image bytes go to <data folder>/print/<job name><image extension, e.g. .png> and the screen shows
// "PRINTED <job name> -> <path> (<n> bytes)".
using System.IO;
using Android.Content;
using Android.Graphics;

namespace AndroidX.Print
{
    public class PrintHelper : Java.Lang.Object
    {
        public const int ScaleModeFill = 2;
        public const int ScaleModeFit = 1;

        public PrintHelper(Context context)
        {
        }

        public int ScaleMode { get; set; } = ScaleModeFill;

        public void PrintBitmap(string jobName, Bitmap bitmap)
        {
            var path = StandIn.DeviceState.DataPath("print", jobName + bitmap.Extension);
            File.WriteAllBytes(path, bitmap.Bytes);
            StandIn.DeviceState.Show($"PRINTED {jobName} -> {path} ({bitmap.Bytes.Length} bytes)");
        }
    }
}
