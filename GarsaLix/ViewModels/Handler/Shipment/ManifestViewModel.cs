/*
 * Shows a grower's shipments for the current crop year as a flat list with one row per manifest.
 * Each row carries copies of its shipment's ID, huller, plates, status and manifest count.
 * Selecting a row's shipment passes those copied values in the route to the shipment detail page,
 * which makes no request of its own. Selecting a manifest loads its scanned images into a media
 * viewer.
 */
using System;
using GarsaLix.Views.Handler;
using GarsaLix.Views.Handler.Shipment;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Windows.Input;
using MIVETIX.DataModels.Read.Handler;
using System.Linq;
using Xamarin.Forms;
using GarsaLix.Views;

namespace GarsaLix.ViewModels.Handler.Shipment
{
    /// <summary>
    /// Row type for the flat list; the shipment fields repeat on every row of the same shipment,
    /// and Model holds the manifest itself.
    /// </summary>
    public class ManifestWrapperModel 
    {
        public int ShipmentID { get; set; }
        public string HullerName { get; set; }
        public MIVETIX.DataModels.Read.Handler.Manifest Model { get; set; }
        public string ShipmentStatus { get; set; }
        public string TruckLicensePlate { get; set; }
        public string FrontTrailerLicensePlate { get; set; }
        public string RearTrailerLicensePlate { get; set; }
        /// <summary>
        /// Number of manifests in the row's shipment, not the row's position within it.
        /// </summary>
        public int ManifestCount { get; set; }
    }

    public class ManifestViewModel : BaseViewModel
    {
        private int _growerID;

        private IEnumerable<ManifestWrapperModel> _manifests;
        public IEnumerable<ManifestWrapperModel> Manifests
        {
            get => _manifests;
            set
            {
                if (Equals(Manifests, value)) return;
                _manifests = value;
                NotifyPropertyChanged(nameof(Manifests));
            }
        }

        public ManifestViewModel(int growerID)
        {
            Title = "Shipments & Manifests";
            _growerID = growerID;
        }

        /// <summary>
        /// The parameter must be a ManifestWrapperModel. Null text values become empty strings
        /// before escaping, and the detail page then shows N/A for an empty plate.
        /// </summary>
        public ICommand ShowShipmentStatusCommand
        {
            get => new Command(async param =>
            {
                var wrapper = (ManifestWrapperModel)param;
                await Shell.Current.GoToAsync($"{nameof(Handler)}/{nameof(ShipmentPage)}?shipID={wrapper.ShipmentID}&status={Uri.EscapeDataString(wrapper.ShipmentStatus ?? "")}&LPlate={Uri.EscapeDataString(wrapper.TruckLicensePlate ?? "")}&FPlate={Uri.EscapeDataString(wrapper.FrontTrailerLicensePlate ?? "")}&RPlate={Uri.EscapeDataString(wrapper.RearTrailerLicensePlate ?? "")}&mans={wrapper.ManifestCount}");
            });
        }

        /// <summary>
        /// The parameter is a Manifest. A manifest without a media group returns before any request
        /// is made, so no viewer opens.
        /// </summary>
        public ICommand ShowScanCommand
        {
            get => new Command(async param =>
            {
                try
                {
                    IsLoading = true;

                    var manifest = (MIVETIX.DataModels.Read.Handler.Manifest)param;

                    if (manifest.MediaGroupID == null)
                    {
                        IsLoading = false;
                        return;
                    }

                    // Images are requested by the manifest's ID, which must have a value at this
                    // point.
                    var images = await HandlerApiRequest.PerformRequestAsync<IEnumerable<ManifestImage>>(Globals.HandlerID, "Manifests/{0}?mediaID=true", manifest.ID.Value);
                    // Each image's data is passed to the viewer in the order the request returned
                    // them.
                    var mediaVM = new MediaViewerViewModel(images.Select(x => x.ImageData), $"Manifest # {manifest.ManifestNumber}");

                    await Application.Current.MainPage.Navigation.PushAsync(new MediaViewer(mediaVM));
                }
                catch (GarsaLix.ApiResponseException e)
                {
                    Console.WriteLine(e);
                    await Application.Current.MainPage?.DisplayAlert("Error", e.Message, "OK");
                }
                catch (Exception)
                {
                    await Application.Current.MainPage?.DisplayAlert("Error", "An error has occurred", "OK");
                }
                finally
                {
                    IsLoading = false;
                }
            });
        }

        protected override async Task LoadData()
        {
            var shipments = await HandlerApiRequest.PerformRequestAsync<IEnumerable<MIVETIX.DataModels.Read.Handler.Shipment>>(
                Globals.HandlerID, "grower/{0}/Shipments?cropYear={1}", _growerID, Globals.CropYear);

            // RecordsExist is computed before the loop; a null result (no shipments) loops over
            // nothing.
            RecordsExist = shipments != null && shipments.Count() > 0;
            
            // Example: shipment 7 with two manifests and shipment 9 with one give three rows, and
            // both of shipment 7's rows have ManifestCount 2.
            var manifests = new List<ManifestWrapperModel>();
            foreach (var ship in shipments ?? Enumerable.Empty<MIVETIX.DataModels.Read.Handler.Shipment>())
            {
                foreach (var manifest in ship.Manifests)
                {
                    var wrapper = new ManifestWrapperModel
                    {
                        ShipmentID = ship.ID.Value,
                        HullerName = ship.Huller,
                        TruckLicensePlate = ship.TruckLicensePlate,
                        FrontTrailerLicensePlate = ship.FrontTrailerLicensePlate,
                        RearTrailerLicensePlate = ship.RearTrailerLicensePlate,
                        ShipmentStatus = ship.Status,
                        ManifestCount = ship.Manifests.Count,
                        Model = manifest
                    };
                    manifests.Add(wrapper);
                }
            }

            // OrderByDescending is deferred, so Manifests is a query over the list that sorts
            // again each time it is enumerated. Rows of one shipment keep their manifest order
            // because the sort is stable; with the example above the shipment order is 9, 7, 7.
            Manifests = manifests.OrderByDescending(x => x.ShipmentID);
        }
    }
}
