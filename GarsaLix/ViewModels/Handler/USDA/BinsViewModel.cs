/*
 * Loads one certificate by ID and shows its inventories as bins, setting the page title to the
 * certificate number once the request returns.
 */
using System;
using System.Collections.Generic;
using MIVETIX.DataModels.Read.Handler;
using System.Threading.Tasks;

namespace GarsaLix.ViewModels.Handler.USDA
{
    public class BinsViewModel : BaseViewModel
    {
        private int _usdaID;
        public BinsViewModel(int usdaID)
        {
            _usdaID = usdaID;
        }
        private IEnumerable<Inventory> _bins;
        public IEnumerable<Inventory> Bins
        {
            get => _bins;
            set
            {
                if (Equals(Bins, value)) return;
                _bins = value;
                NotifyPropertyChanged(nameof(Bins));
            }
        }

        protected override async Task LoadData()
        {
            var usda = await HandlerApiRequest.PerformRequestAsync<USDACertificate>(Globals.HandlerID, "USDACertificates/{0}", _usdaID);
            // A null response leaves Bins null and the title without a number.
            Bins = usda?.Inventories;
            Title = $"USDA # {usda?.CertificateNumber} Bins";
        }
    }
}
