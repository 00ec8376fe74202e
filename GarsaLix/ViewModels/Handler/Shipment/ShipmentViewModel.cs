/*
 * Builds a shipment detail view entirely from values passed in, with no request. The status and
 * manifest count are copied as given, and each empty or null plate is shown as N/A.
 */
using MIVETIX.DataModels.Read.Handler;

namespace GarsaLix.ViewModels.Handler.Shipment
{
    public class ShipmentViewModel : BaseViewModel
    {
        public ShipmentViewModel(int shipmentID, string status, string LPlate, string FPlate, string RPlate, int manCount)
        {
            Title = $"Shipment Details - {shipmentID}";
            Shipment.Status = status;
            Shipment.TruckLicensePlate = string.IsNullOrEmpty(LPlate) ? "N/A" : LPlate;
            Shipment.FrontTrailerLicensePlate = string.IsNullOrEmpty(FPlate) ? "N/A" : FPlate;
            Shipment.RearTrailerLicensePlate = string.IsNullOrEmpty(RPlate) ? "N/A" : RPlate;
            Shipment.ManifestCount = manCount;
        }

        /// <summary>
        /// Initialized inline so it exists before the constructor body writes into it; those writes
        /// change this object directly and do not go through the setter below.
        /// </summary>
        private MIVETIX.DataModels.Read.Handler.Shipment _shipment = new MIVETIX.DataModels.Read.Handler.Shipment();
        public MIVETIX.DataModels.Read.Handler.Shipment Shipment
        {
            get => _shipment;
            set
            {
                if (Equals(_shipment, value)) return;
                _shipment = value;
                NotifyPropertyChanged(nameof(Shipment));
            }
        }
    }
}
