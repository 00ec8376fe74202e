using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Input;
using GarsaLix.Views;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace GarsaLix.ViewModels
{
    /// <summary>
    /// Shows either one image or a gallery from raw bytes; printing needs exactly one image's bytes
    /// in PrintableBytes.
    /// </summary>
    public class MediaViewerViewModel : BaseViewModel
    {
        private byte[] bytes;
        private ImageSource image;
        private IEnumerable<ImageSource> images;

        #region Properties
        /// <summary>
        ///     Represents the printable image in bytes
        /// </summary>
        private byte[] PrintableBytes
        {
            get { return bytes; }
            set
            {
                if (object.Equals(this.PrintableBytes, value))
                {
                    return;
                }

                this.bytes = value;
                this.NotifyPropertyChanged(nameof(this.PrintableBytes));
            }
        }

        /// <summary>
        ///     Keeps the print button always visible for one image that is sent instead og gallery of multiple images
        /// </summary>
        public bool ShowPrintOption
        {
            get { return showPrintOption; }
            set
            {
                if (this.showPrintOption == value)
                {
                    return;
                }

                this.showPrintOption = value;
                this.NotifyPropertyChanged(nameof(this.ShowPrintOption));
            }
        }

        /// <summary>
        ///     Determines whether a single image or a gallery of images is shown
        /// </summary>
        public bool IsSingleMedia
        {
            get { return isSingleMedia; }
            set
            {
                if (this.isSingleMedia == value)
                {
                    return;
                }

                this.isSingleMedia = value;
                this.NotifyPropertyChanged(nameof(this.IsSingleMedia));
            }
        }
        #endregion

        #region Binding Properties

        private bool showPrintOption = true;

        /// <summary>
        ///     Returns a single image as an ImageSource that will be bound to UI
        /// </summary>
        public ImageSource Image
        {
            get { return image; }
            set
            {
                if (object.Equals(this.Image, value))
                {
                    return;
                }

                this.image = value;
                this.NotifyPropertyChanged(nameof(this.Image));
            }
        }

        /// <summary>
        ///     Returns a collection of images as an ImageSource that will be bound to UI
        /// </summary>
        public IEnumerable<ImageSource> Images
        {
            get { return images; }
            set
            {
                if (object.Equals(this.Images, value))
                {
                    return;
                }

                this.images = value;
                this.NotifyPropertyChanged(nameof(this.Images));
            }
        }
        #endregion

        #region Constructors

        bool isSingleMedia;

        /// <param name="source">A set of images received as a single array of bytes</param>
        /// <param name="title">Title on TopBar</param>
        /// <remarks>
        /// 1. Receive a single array of bytes
        /// 2. Set single image properties
        /// 3. Initialize images collection with that one array of bytes
        /// </remarks>
        public MediaViewerViewModel(byte[] source, string title)
        {
            Title =
            title;

            // The factory returns a new stream each time, so every read starts at the first byte.
            Image = ImageSource.FromStream(() => new MemoryStream(source));
            
            IsSingleMedia = true;

            // Printing uses the original bytes, not the ImageSource.
            PrintableBytes = source;
        }

        /// <param name="sources">A set of images received as collection of array of bytes</param>
        /// <param name="title">Title on TopBar</param>
        /// <remarks>
        /// 1. Receive a collection of array of bytes
        /// 2. Loop through all received array of bytes
        /// 3. Set multilple images properties
        /// </remarks>
        public MediaViewerViewModel(IEnumerable<byte[]> sources, string title)
        {
            List<ImageSource> lst =
                new List<ImageSource>();

            Title =
                title;

            // Each closure captures its own bytes and opens a new stream on every call.
            foreach(var source in sources)
            {
                lst.Add(ImageSource.FromStream(() => new MemoryStream(source)));
            }
            Images = lst;

            // Print is offered only for a one-image gallery; with several images PrintableBytes stays
            // null.
            if(sources.Count() == 1)
            {
                ShowPrintOption = true;
                PrintableBytes = sources.First();
            }
            else
            {
                ShowPrintOption = false;
            }

            IsSingleMedia = false;
        }
        #endregion

        #region Commands

        public ICommand PrintCommand => new Command(async () =>
        {
            try
            {
                // With no bytes set, null goes to the platform print service; any exception
                // becomes the generic alert.
                DependencyService.Get<Services.IPrint>().PrintImage(PrintableBytes);
            }
            catch (System.Exception)
            {
                await Application.Current.MainPage?.DisplayAlert("Error", "An error has occurred", "OK");
            }
        });

        #endregion
    }
}
