// Stand-in for Android.Graphics.Bitmap and BitmapFactory (Mono.Android). A bitmap holds the
// encoded image bytes it was decoded from; decoding gives null for bytes that are not a PNG, JPEG,
// GIF, BMP or WebP image, as Android's decoder does for unsupported data.
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace Android.Graphics
{
    public sealed class Bitmap : Java.Lang.Object
    {
        internal Bitmap(byte[] bytes, string extension)
        {
            Bytes = bytes;
            Extension = extension;
        }

        /// <summary>Stand-in only: the encoded image.</summary>
        internal byte[] Bytes { get; }

        /// <summary>Stand-in only: the file extension of the image's format, e.g. ".png".</summary>
        internal string Extension { get; }
    }

    public static class BitmapFactory
    {
        public static Task<Bitmap> DecodeByteArrayAsync(byte[] data, int offset, int length)
        {
            var bytes = new byte[length];
            Array.Copy(data, offset, bytes, 0, length);
            var extension = FormatOf(bytes);
            return Task.FromResult(extension == null ? null : new Bitmap(bytes, extension));
        }

        static string FormatOf(byte[] b)
        {
            bool StartsWith(int at, params byte[] magic) => b.Length >= at + magic.Length && b.Skip(at).Take(magic.Length).SequenceEqual(magic);
            if (StartsWith(0, 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A)) return ".png";
            if (StartsWith(0, 0xFF, 0xD8, 0xFF)) return ".jpg";
            if (StartsWith(0, Encoding.ASCII.GetBytes("GIF8"))) return ".gif";
            if (StartsWith(0, Encoding.ASCII.GetBytes("BM"))) return ".bmp";
            if (StartsWith(0, Encoding.ASCII.GetBytes("RIFF")) && StartsWith(8, Encoding.ASCII.GetBytes("WEBP"))) return ".webp";
            return null;
        }
    }
}
