/*
 * Pairs a media record with a thumbnail ImageSource, built on each read of Image from the record's
 * thumbnail bytes; a missing record or thumbnail gives null.
 */
using MIVETIX.DataModels.Read;
using Xamarin.Forms;

namespace GarsaLix.ViewModels.Huller
{
    public class MediaWrapper
    {
        public ImageSource Image => GetImageSource(Media?.MediaThumb);

        public OtherMedia Media { get; set; }

        private ImageSource GetImageSource(byte[] source)
        {
            if (source == null)
                return null;

            var stream = new System.IO.MemoryStream(source);
            return ImageSource.FromStream(() => stream);
        }
    }
}
