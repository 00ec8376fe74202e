/*
 * Shows one grower's overview for the current crop year. It fetches the grower menu, turns its
 * per-variety load and meat weights into fractional shares for two charts, and sends menu
 * selections to Shell pages. The constructor stores the grower ID and name that LoadData and
 * MenuCommand use later. The load-weight total alone decides HideChart. When HideChart is true,
 * both chart collections are set to empty.
 */
using MIVETIX.Api.Huller;
using MIVETIX.DataModels.Read;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace GarsaLix.ViewModels.Huller
{
	public class GrowerMenuViewModel : BaseViewModel
	{
		private GrowerMenu _growerMenu;
		int _growerID;
		string _growerName;
		public GrowerMenu GrowerMenu
		{
			get => _growerMenu;
			set
			{
				if (Equals(_growerMenu, value))
					return;
				_growerMenu = value;
				NotifyPropertyChanged(nameof(GrowerMenu));
			}
		}

		public GrowerMenuViewModel(int growerID, string growerName)
		{
			_growerID = growerID;
			// Title and _growerName fall back to an empty string, so Uri.EscapeDataString in
			// MenuCommand never receives null.
			Title = growerName ?? "";
			Subtitle = $"Overview {CropYear}";
			_growerName = growerName ?? "";
		}
		private ObservableCollection<Chart> _varietiesByLoadWeight;
		public ObservableCollection<Chart> VarietiesByLoadWeight
		{
			get => _varietiesByLoadWeight;
			set
			{
				if (Equals(VarietiesByLoadWeight, value))
					return;

				_varietiesByLoadWeight = value;
				NotifyPropertyChanged(nameof(VarietiesByLoadWeight));
			}
		}
		private ObservableCollection<Chart> _varietiesByMeatWeight;
		public ObservableCollection<Chart> VarietiesByMeatWeight
		{
			get => _varietiesByMeatWeight;
			set
			{
				if (Equals(VarietiesByMeatWeight, value))
					return;

				_varietiesByMeatWeight = value;
				NotifyPropertyChanged(nameof(VarietiesByMeatWeight));
			}
		}
		private bool _hideChart;
		public bool HideChart
		{
			get => _hideChart;
			set
			{
				if (_hideChart == value)
					return;

				_hideChart = value;
				NotifyPropertyChanged(nameof(HideChart));
			}
		}
		protected override async Task LoadData()
		{
			GrowerMenu = await ApiProvider.Get<IGrowerMenuModule>().GetGrowerMenu(new MIVETIX.Api.ApiRequestContext { CropYear = Globals.CropYear, HullerID = Globals.HullerID }, _growerID, Globals.IsPriorYear);

			// A null load-weight dictionary counts as a total of zero, which hides both charts.
			decimal totalWeight = GrowerMenu.VarietiesByLoadWeight is not null ? Convert.ToDecimal(GrowerMenu.VarietiesByLoadWeight.Select(x => x.Value).DefaultIfEmpty(0).Sum()) : decimal.Zero;

			HideChart = totalWeight == decimal.Zero;
			if (HideChart)
			{
				VarietiesByLoadWeight = new ObservableCollection<Chart>();
				VarietiesByMeatWeight = new ObservableCollection<Chart>();
			}
			else
			{
				// Each variety's value is its share of the total: weights of 300 and 100 give 0.75
				// and 0.25. This branch runs only when totalWeight is nonzero, so the division
				// never divides by zero.
				VarietiesByLoadWeight = new ObservableCollection<Chart>(GrowerMenu.VarietiesByLoadWeight.Select(x => new Chart()
				{
					Variety = x.Key,
					Value = (Convert.ToDecimal(x.Value) / totalWeight)
				}));

				// Meat shares are divided by their own total. If that total is zero, the meat
				// chart stays empty while the load chart is still filled.
				decimal totalMeatWeight = Convert.ToDecimal(GrowerMenu.VarieitiesByMeatWeight.Select(x => x.Value).DefaultIfEmpty(0).Sum());
				if (totalMeatWeight == decimal.Zero)
				{
					VarietiesByMeatWeight = new ObservableCollection<Chart>();
				}
				else
				{
					VarietiesByMeatWeight = new ObservableCollection<Chart>(GrowerMenu.VarieitiesByMeatWeight.Select(x => new Chart()
					{
						Variety = x.Key,
						Value = (Convert.ToDecimal(x.Value) / totalMeatWeight)
					}));
				}
			}
		}

		public ICommand MenuCommand => new Command<object>(async param =>
		{
			// The parameter must be a KeyValuePair<string, int>. Only its Key picks the page, and
			// any key other than the four tested here does nothing.
			KeyValuePair<string, int> menu = (KeyValuePair<string, int>)param;


			if (menu.Key == "Loads")
			{
				// The Loads and Runs pages get the grower, huller, crop year and escaped grower
				// name in the query. Media and Reports get only the grower ID.
				await Shell.Current.GoToAsync($"Huller/{nameof(Views.Huller.LoadsPage)}?growerID={_growerID}&hullerID={Globals.HullerID}&cropYear={Globals.CropYear}&growerName={Uri.EscapeDataString(_growerName)}");
			}
			else if (menu.Key == "Runs")
			{
				await Shell.Current.GoToAsync($"Huller/{nameof(Views.Huller.RunsPage)}?growerID={_growerID}&hullerID={Globals.HullerID}&cropYear={Globals.CropYear}&growerName={Uri.EscapeDataString(_growerName)}");
			}
			else if (menu.Key == "Media")
			{
				await Shell.Current.GoToAsync($"Huller/{nameof(Views.Huller.MediaPage)}?growerID={_growerID}");
			}
			else if (menu.Key == "Reports")
			{
				await Shell.Current.GoToAsync($"Huller/{nameof(Views.Huller.ReportsPage)}?growerID={_growerID}");
			}
		});

	}
}
