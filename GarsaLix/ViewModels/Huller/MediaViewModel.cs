/*
 * Lists a grower's media items and opens a details page when one is selected. LoadData fetches the
 * items with the Globals context and wraps each one in a MediaWrapper for thumbnail binding.
 * Setting SelectedMedia to a non-null item pushes a MediaDetailsPage built on that item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using MIVETIX.DataModels.Read;
using MIVETIX.Api;
using MIVETIX.Api.Huller;
using GarsaLix.Views.Huller;

namespace GarsaLix.ViewModels.Huller
{
    public class MediaViewModel : BaseViewModel
    {
        private int _growerID;
        private IEnumerable<MediaWrapper> _medias;
        public IEnumerable<MediaWrapper> Medias
        {
            get { return _medias; }
            set { if (Equals(Medias, value)) { return; } _medias = value; NotifyPropertyChanged(nameof(Medias)); }
        }

        private MediaWrapper _selectedMedia;
        /// <summary>
        /// The setter returns early on an equal value, so picking the item that is already selected
        /// does not reopen its page.
        /// </summary>
        public MediaWrapper SelectedMedia { get { return _selectedMedia; } set { if (Equals(_selectedMedia, value)) { return; } _selectedMedia = value; NotifyPropertyChanged("SelectedMedia"); if (value != null) { LoadMedia(value.Media); } } }

        public MediaViewModel(int growerID)
        {
            Title = "Media";
            _growerID = growerID;
        }

        private async void LoadMedia(OtherMedia media)
        {
            if (media == null)
                return;
            var model = new MediaDetailsViewModel(media);
            await Application.Current.MainPage.Navigation.PushAsync(new MediaDetailsPage(model));

        }
        protected override async Task LoadData()
        {
            var result = await ApiProvider.Get<IMediaModule>().GetMedias(new ApiRequestContext { CropYear = Globals.CropYear, HullerID = Globals.HullerID }, Globals.IsPriorYear, _growerID);
            // Select is deferred, so the wrappers are built anew each time Medias is enumerated,
            // including by the Count call below.
            Medias = result.Select(x => new MediaWrapper { Media = x }); 
            RecordsExist = Medias != null && Medias.Count() > 0;
        }
    }
}
