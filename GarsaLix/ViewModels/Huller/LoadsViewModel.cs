/*
 * Shows one grower's loads for a given huller and crop year. LoadData first fetches the huller
 * information for its small logo, then the loads. It asks for prior-year data whenever the view
 * model's crop year differs from Globals.ProductionCropYear. ShowScanCommand handles a tapped
 * load. With no media ID it either explains why no scan exists or asks the server for one. With a
 * media ID it downloads the image and pushes a viewer page. IsLoading is raised around the server
 * calls in the command.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using MIVETIX.DataModels.Read;
using MIVETIX.Api;
using MIVETIX.Api.Huller;
using GarsaLix.Views;

namespace GarsaLix.ViewModels.Huller
{
    public class LoadsViewModel : BaseViewModel
    {
        private IEnumerable<Load> _loads;
        public IEnumerable<Load> Loads
        {
            get { return _loads; }
            set { if (Equals(Loads, value)) { return; } _loads = value; NotifyPropertyChanged(nameof(Loads)); }
        }

        private int _growerID, _hullerID;

        public LoadsViewModel(int growerID, int hullerID, int cropYear, string growerName)
        {
            _growerID = growerID;
            _hullerID = hullerID;
            Title = growerName ?? "";
            Subtitle = $"Loads {cropYear}";
            CropYear = cropYear;
        }

        protected override async Task LoadData()
        {
            var hullerInformation = await ApiProvider.Get<IHullerInformationModule>().GetHullerInformation(new ApiRequestContext{ CropYear = CropYear, HullerID = _hullerID});
            Image = hullerInformation.SmallLogoPath;

            // The boolean is the prior-year flag. With production year N and a view crop year of
            // N-1 it is true; equal years give false.
            Loads = await ApiProvider.Get<ILoadModule>().GetLoads(new ApiRequestContext {CropYear = CropYear, HullerID = _hullerID}, (Globals.ProductionCropYear != CropYear), _growerID);
            RecordsExist = Loads != null && Loads.Count() > 0;
        }

        public ICommand ShowScanCommand =>  new Command(async (param) =>
        {
            var selectedLoad = (Load)param;
            // Loads without a media ID take one of three branches, checked in order. Prior-year
            // loads and loads with a request already pending only get a message; any other load
            // sends a new media request.
            if (!selectedLoad.MediaID.HasValue)
            {
                if (selectedLoad.IsPriorYear)
                {
                    await Application.Current.MainPage?.DisplayAlert("Not Available", "This load is from a prior year and has no media", "OK");
                }
                else if (selectedLoad.IsMediaRequested)
                {
                    await Application.Current.MainPage?.DisplayAlert("Media Requested", "Media for this load has already been requested", "OK");
                }
                else
                {
                    IsLoading = true;

                    // The module's boolean result picks the success or the failure alert.
                    if (await ApiProvider.Get<MIVETIX.Api.Huller.ILoadModule>().InsertFieldTicketMediaRequest(new ApiRequestContext { CropYear = CropYear, HullerID = _hullerID }, selectedLoad.LoadID))
                    {
                        await Application.Current.MainPage?.DisplayAlert("Media Request Sucessful", "A media request for this load has been sent", "OK");
                    }
                    else
                    {
                        await Application.Current.MainPage?.DisplayAlert("Media Request Failed", "Please try again later", "OK");
                    }
                    IsLoading = false;
                }
            }
            else
            {
                try
                {
                    IsLoading = true;

                    // Prior-year media is requested whenever the crop year differs from the
                    // production year, the same flag used for the load list.
                    var image = await ApiProvider.Get<IMediaModule>().GetImage(new ApiRequestContext { CropYear = CropYear, HullerID = _hullerID }, (Globals.ProductionCropYear != CropYear), selectedLoad.MediaID.Value);

                    // The viewer title carries the load's field ticket number, e.g. "Load # 1234"
                    // for ticket 1234.
                    var viewModel = new MediaViewerViewModel(image, $"Load # {selectedLoad.FieldTicketNumber}");
                    await Application.Current.MainPage.Navigation.PushAsync(new MediaViewer(viewModel));
                }
                catch (GarsaLix.ApiResponseException ex)
                {
                    // API errors are logged and show their own message; any other exception gets a
                    // generic alert.
                    System.Console.WriteLine(ex);

                    await Application.Current.MainPage?.DisplayAlert("Error", ex.Message, "OK");
                }
                catch (Exception)
                {
                    await Application.Current.MainPage?.DisplayAlert("Error", "An error has occurred", "OK");
                }
                finally
                {
                    // Runs after either catch as well, so the busy indicator is cleared on every
                    // outcome of the download branch.
                    IsLoading = false;
                }
            }
        });

        private ImageSource _image;
        public ImageSource Image { get => _image; set => SetImage(value); }
        private void SetImage(ImageSource value)
        {
            // Assigning the same source again raises no notification.
            if (Equals(_image, value))
                return;
            _image = value;
            NotifyPropertyChanged(nameof(Image));
        }
    }
}
