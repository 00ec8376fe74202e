// Stand-in for the Android.OS types that printing uses (Mono.Android): the cancellation signal and
// the file descriptor the print adapter writes the document to.
namespace Android.OS
{
    public class CancellationSignal : Java.Lang.Object
    {
        /// <summary>Nothing cancels a print on this device.</summary>
        public bool IsCanceled => false;
    }

    public class ParcelFileDescriptor : Java.Lang.Object
    {
        public ParcelFileDescriptor(string path)
        {
            FileDescriptor = new Java.IO.FileDescriptor(path);
        }

        public Java.IO.FileDescriptor FileDescriptor { get; }
    }
}
