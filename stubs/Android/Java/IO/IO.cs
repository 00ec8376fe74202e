// Stand-in for the Java.IO streams (Mono.Android) the print adapter writes through. A
// FileDescriptor here names a file in the device's data folder.
using System.IO;

namespace Java.IO
{
    public sealed class FileDescriptor : Lang.Object
    {
        public FileDescriptor(string path)
        {
            Path = path;
        }

        internal string Path { get; }
    }

    public abstract class OutputStream : Lang.Object
    {
        public abstract void Write(byte[] buffer);

        public abstract void Close();
    }

    public class FileOutputStream : OutputStream
    {
        readonly FileStream stream;

        public FileOutputStream(FileDescriptor fd)
        {
            stream = new FileStream(fd.Path, FileMode.Create, FileAccess.Write);
        }

        public override void Write(byte[] buffer) => stream.Write(buffer, 0, buffer.Length);

        public override void Close() => stream.Dispose();
    }
}
