/*
 * Shows a single media item in full. The item comes from the constructor, and LoadData downloads
 * its image bytes by media ID and turns them into a bindable ImageSource. The request context
 * comes from the Globals crop year, huller ID and prior-year flag, not from per-instance values.
 */
using MIVETIX.Api;
using MIVETIX.Api.Huller;
using MIVETIX.DataModels.Read;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace GarsaLix.ViewModels.Huller
{
    public class MediaDetailsViewModel : BaseViewModel
    {
        private OtherMedia _media;
        public OtherMedia Media { get => _media; set => SetMedia(value); }
        private ImageSource _imageSource;
        public ImageSource ImageSource { get => _imageSource; set => SetImageSource(value); }

        public MediaDetailsViewModel(OtherMedia media)
        {
            Media = media;
        }

        protected override async Task LoadData()
        {
            var image = await ApiProvider.Get<MIVETIX.Api.Huller.IMediaModule>().GetImage(new ApiRequestContext { CropYear = Globals.CropYear, HullerID = Globals.HullerID }, Globals.IsPriorYear, Media.MediaID);
            ImageSource = GetImageSource(image);
        }

        private void SetMedia(OtherMedia value)
        {
            if (Equals(_media, value))
                return;
            _media = value;
            NotifyPropertyChanged(nameof(Media));
        }

        private void SetImageSource(ImageSource value)
        {
            if (Equals(_imageSource, value))
                return;
            _imageSource = value;
            NotifyPropertyChanged(nameof(ImageSource));
        }

        private ImageSource GetImageSource(byte[] source)
        {
            if (source == null)
                return null;

            // The factory creates a new MemoryStream over the bytes on each call, so the image can
            // be read more than once; null bytes give no image.
            return ImageSource.FromStream(() => new System.IO.MemoryStream(source));
        }
    }
}
