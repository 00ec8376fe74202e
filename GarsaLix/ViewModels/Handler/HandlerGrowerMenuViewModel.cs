/*
 * Backs a grower's overview screen for the current crop year. The load step fetches the grower's
 * certificates without inventories. It then builds a fixed four-entry menu whose counts are all
 * zero. Last, it derives two chart series from the stored certificates, so the chart step depends
 * on the certificates already being assigned. Selecting a menu entry routes the shell to the
 * matching page, passing the grower ID and, for every entry but reports, the escaped grower name.
 */
using System;
using GarsaLix.Views.Handler;
using GarsaLix.Views.Handler.Contract;
using GarsaLix.Views.Handler.USDA;
using GarsaLix.Views.Handler.Shipment;
using System.Threading.Tasks;
using System.Collections.Generic;
using MIVETIX.DataModels.Read;
using System.Linq;
using System.Collections.ObjectModel;
using MIVETIX.DataModels.Read.Handler;
using Xamarin.Forms;
using System.Windows.Input;
using GarsaLix.ViewModels.Handler.USDA;

namespace GarsaLix.ViewModels.Handler
{
    public class HandlerGrowerMenuViewModel : BaseViewModel
    {
        private GrowerMenu _growerMenu;
        public GrowerMenu GrowerMenu
        {
            get => _growerMenu;
            set
            {
                if (Equals(_growerMenu, value)) return;
                _growerMenu = value;
                NotifyPropertyChanged(nameof(GrowerMenu));
            }
        }

        private int _growerID;
        private string _growerName;

        /// <summary>
        /// Held privately as the input for LoadChartData rather than as a value the view reads.
        /// </summary>
        private IEnumerable<USDACertificate> _usdaSource;
        private IEnumerable<USDACertificate> USDAs
        {
            get => _usdaSource;
            set
            {
                if (Equals(USDAs, value)) return;
                _usdaSource = value;
                NotifyPropertyChanged(nameof(USDAs));
            }
        }
        public HandlerGrowerMenuViewModel(int growerID, string growerName)
		{
            _growerID = growerID;
            // Title and the name escaped into navigation queries both fall back to an empty string.
            Title = growerName ?? "";
            // CropYear is read once here, so the subtitle does not follow later changes to it.
            Subtitle = $"Overview {CropYear}";
            _growerName = growerName ?? "";
        }
        protected override async Task LoadData()
        {
            // The last argument asks for certificates without inventories; only gross weight,
            // variety and product type are read from them afterwards.
            USDAs = await HandlerApiRequest.PerformRequestAsync<IEnumerable<USDACertificate>>(
                Globals.HandlerID, "grower/{0}/USDACertificates?cropYear={1}&withInventories={2}", _growerID, Globals.CropYear, false);

            // All four counts are fixed at zero; only the keys matter to MenuCommand, which
            // matches them by exact string.
            GrowerMenu = new GrowerMenu
            {
                MenusWithCount = new List<KeyValuePair<string, int>>
                {
                    new KeyValuePair<string, int>("Contracts", 0),
                    new KeyValuePair<string, int>("USDAs", 0),
                    new KeyValuePair<string, int>("Shipments", 0),
                    new KeyValuePair<string, int>("Reports", 0)
                }
            };

            // Must run after USDAs is assigned, because the chart totals are read from it.
            LoadChartData();
        }

        #region Charts

        /// <summary>
        /// One entry per distinct variety, its Value the variety's gross weight as a fraction of
        /// the total gross weight, not a percentage.
        /// </summary>
        private ObservableCollection<Chart> _USDAGrossWeightByVariety;
        public ObservableCollection<Chart> USDAGrossWeightByVariety
        {
            get => _USDAGrossWeightByVariety;
            set
            {
                if (Equals(USDAGrossWeightByVariety, value)) return;
                _USDAGrossWeightByVariety = value;
                NotifyPropertyChanged(nameof(USDAGrossWeightByVariety));
            }
        }

        private ObservableCollection<Chart> _USDAGrossWeightByProductType;
        public ObservableCollection<Chart> USDAGrossWeightByProductType
        {
            get => _USDAGrossWeightByProductType;
            set
            {
                if (Equals(USDAGrossWeightByProductType, value)) return;
                _USDAGrossWeightByProductType = value;
                NotifyPropertyChanged(nameof(USDAGrossWeightByProductType));
            }
        }

        /// <summary>
        /// True when there is nothing to chart: a null response, no certificates, or a total gross
        /// weight of zero.
        /// </summary>
        private bool _hideChart;
        public bool HideChart
        {
            get => _hideChart;
            set
            {
                if (_hideChart == value) return;
                _hideChart = value;
                NotifyPropertyChanged(nameof(HideChart));
            }
        }

        private void LoadChartData()
        {            
            // DefaultIfEmpty(0) makes an empty list sum to zero, and a null list is given the same
            // zero total.
            var totalWeight = USDAs != null ? Convert.ToDecimal(USDAs.Select(x => x.GrossWeight).DefaultIfEmpty(0).Sum()) : decimal.Zero;

            // Testing the total here also keeps the divisions below from ever dividing by zero.
            HideChart = totalWeight == decimal.Zero;

            if (HideChart)
            {
                // Both series are replaced with empty collections so nothing from an earlier load
                // remains on screen.
                USDAGrossWeightByVariety = new ObservableCollection<Chart>();
                USDAGrossWeightByProductType = new ObservableCollection<Chart>();
                return;
            }

            // Example: variety A certificates of 300 and 100 plus one variety B certificate of 100
            // give a total of 500, so A gets 400 / 500 = 0.8 and B gets 0.2.
            USDAGrossWeightByVariety = new ObservableCollection<Chart>(USDAs.GroupBy(y => y.Variety).Select(x =>
            {
                return new Chart()
                {
                    Variety = x.Key,
                    Value = Convert.ToDecimal(x.Select(z => z.GrossWeight).DefaultIfEmpty(0).Sum()) / totalWeight
                };
            }));

            // Same shares computed per product type; both series divide by the same total, so each
            // adds up to one apart from decimal rounding.
            USDAGrossWeightByProductType = new ObservableCollection<Chart>(USDAs.GroupBy(y => y.ProductType).Select(x =>
            {
                return new Chart()
                {
                    Product = x.Key,
                    Value = Convert.ToDecimal(x.Select(z => z.GrossWeight).DefaultIfEmpty(0).Sum()) / totalWeight
                };
            }));
        }
        #endregion
        /// <summary>
        /// A new Command is created on every read. The parameter must be a KeyValuePair&lt;string,
        /// int&gt; such as a GrowerMenu entry, and a key matching none of the four does nothing.
        /// The grower name is escaped so spaces or ampersands stay inside one query value.
        /// </summary>
        public ICommand MenuCommand
        {
            get => new Command(async param =>
            {
                var menu = (KeyValuePair<string, int>)param;
                if (menu.Key == "Contracts")
                {
                    await Shell.Current.GoToAsync($"{nameof(Handler)}/{nameof(ContractPage)}?growerID={_growerID}&growerName={Uri.EscapeDataString(_growerName)}");
                }
                else if (menu.Key == "USDAs")
                {
                    await Shell.Current.GoToAsync($"{nameof(Handler)}/{nameof(USDATabletPage)}?growerID={_growerID}&growerName={Uri.EscapeDataString(_growerName)}");
                }
                else if (menu.Key == "Shipments")
                {
                    await Shell.Current.GoToAsync($"{nameof(Handler)}/{nameof(ManifestPage)}?growerID={_growerID}&growerName={Uri.EscapeDataString(_growerName)}");
                }
                else if (menu.Key == "Reports")
                {
                    // The report route carries only the grower ID, not the name.
                    await Shell.Current.GoToAsync($"{nameof(Handler)}/{nameof(Views.Handler.Report.ReportPage)}?growerID={_growerID}");
                }
            });
        }
    }
}
