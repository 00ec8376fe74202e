/*
 * Receives six navigation query values as strings, decodes and stores them, and builds the page's
 * view model from them each time the page appears. Each property setter percent-decodes the
 * incoming text and raises a change notification. OnAppearing then turns the shipment ID and
 * manifest count into integers and passes all six values to a new ShipmentViewModel.
 */
using GarsaLix.ViewModels.Handler.Shipment;
using System;
using Telerik.XamarinForms.DataGrid;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GarsaLix.Views.Handler.Shipment
{
    [QueryProperty(nameof(ShipmentID), "shipID")]
    [QueryProperty(nameof(Status), "status")]
    [QueryProperty(nameof(LPlate), "LPlate")]
    [QueryProperty(nameof(FPlate), "FPlate")]
    [QueryProperty(nameof(RPlate), "RPlate")]
    [QueryProperty(nameof(ManifestCount), "mans")]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShipmentPage : BasePage
    {
        /// <summary>
        /// Backing fields hold the decoded text, not the raw query strings.
        /// </summary>
        private string _shipmentID;
        private string _status;
        private string _lPlate;
        private string _rPlate;
        private string _fPlate;
        private string _manifestCount;

        public ShipmentPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // A new view model replaces the binding context on every appearance. Convert.ToInt32
            // turns a null ID or count into 0 and throws FormatException on text that is not a
            // number; for example, "mans" = "3" gives 3.
            this.BindingContext = new ShipmentViewModel(Convert.ToInt32(ShipmentID), Status, LPlate, FPlate, RPlate, Convert.ToInt32(ManifestCount));
        }

        public string ShipmentID
        {
            get
            {
                return _shipmentID;
            }
            set
            {
                // The raw incoming value is compared with the stored decoded text, so only an
                // exact ordinal match skips the update. A null arriving while the field is still
                // null returns here before the unescape call.
                if (String.Equals(_shipmentID, value, StringComparison.Ordinal))
                    return;
                // Percent escapes are decoded, so "A%20B" is stored as "A B".
                _shipmentID = Uri.UnescapeDataString(value);
                OnPropertyChanged();
            }
        }

        public string Status
        {
            get
            {
                return _status;
            }
            set
            {
                if (String.Equals(_status, value, StringComparison.Ordinal))
                    return;
                _status = Uri.UnescapeDataString(value);
                OnPropertyChanged();
            }
        }

        public string LPlate
        {
            get
            {
                return _lPlate;
            }
            set
            {
                if (String.Equals(_lPlate, value, StringComparison.Ordinal))
                    return;
                _lPlate = Uri.UnescapeDataString(value);
                OnPropertyChanged();
            }
        }

        public string RPlate
        {
            get
            {
                return _rPlate;
            }
            set
            {
                if (String.Equals(_rPlate, value, StringComparison.Ordinal))
                    return;
                _rPlate = Uri.UnescapeDataString(value);
                OnPropertyChanged();
            }
        }

        public string FPlate
        {
            get
            {
                return _fPlate;
            }
            set
            {
                if (String.Equals(_fPlate, value, StringComparison.Ordinal))
                    return;
                _fPlate = Uri.UnescapeDataString(value);
                OnPropertyChanged();
            }
        }

        public string ManifestCount
        {
            get
            {
                return _manifestCount;
            }
            set
            {
                if (String.Equals(_manifestCount, value, StringComparison.Ordinal))
                    return;
                // The count stays as text here and becomes a number only in OnAppearing.
                _manifestCount = Uri.UnescapeDataString(value);
                OnPropertyChanged();
            }
        }
    }
}
