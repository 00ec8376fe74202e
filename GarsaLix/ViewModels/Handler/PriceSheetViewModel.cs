/*
 * Loads the handler's price sheet for the current crop year and exposes its variety or group price
 * links. The first link is preselected, so the view opens with a selection.
 */
using MIVETIX.DataModels.Read;
using MIVETIX.DataModels.Read.Handler;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace GarsaLix.ViewModels.Handler
{
    public class PriceSheetViewModel : BaseViewModel
    {
        public PriceSheetViewModel()
        {
            Title = "Price Sheet";
        }

        private PriceSheetEntry _priceSheet;
        public PriceSheetEntry PriceSheet
        {
            get => _priceSheet;
            set
            {
                if (Equals(_priceSheet, value)) return;
                _priceSheet = value;
                NotifyPropertyChanged(nameof(PriceSheet));
            }
        }

        /// <summary>
        /// Replaced by the view's selection after load; assigning the same object again raises no
        /// notification.
        /// </summary>
        private VarietyOrGroupPriceLink _selectedVariety;
        public VarietyOrGroupPriceLink SelectedVariety
        {
            get => _selectedVariety;
            set
            {
                if (Equals(_selectedVariety, value)) return;
                _selectedVariety = value;
                NotifyPropertyChanged(nameof(SelectedVariety));
            }
        }

        private IEnumerable<VarietyOrGroupPriceLink> _varietyOrGroupPriceLinks;
        public IEnumerable<VarietyOrGroupPriceLink> VarietyOrGroupPriceLinks
        {
            get => _varietyOrGroupPriceLinks;
            set
            {
                if (Equals(VarietyOrGroupPriceLinks, value)) return;
                _varietyOrGroupPriceLinks = value;
                NotifyPropertyChanged(nameof(VarietyOrGroupPriceLinks));
            }
        }

        protected override async Task LoadData()
        {
            PriceSheet = await HandlerApiRequest.PerformRequestAsync<PriceSheetEntry>(Globals.HandlerID, "PriceSheets/?cropYear={0}", Globals.CropYear);
            // A null response marks the page as having no records, and the next two lines then
            // leave the links and the selection null.
            RecordsExist = PriceSheet != null;
            VarietyOrGroupPriceLinks = PriceSheet?.VarietyOrGroupPriceLinks;
            // Chosen only after the links are assigned; an empty link list gives no selection.
            SelectedVariety = VarietyOrGroupPriceLinks?.FirstOrDefault();
        }
    }
}
