/*
 * Backs the handler's main menu. The load step counts the growers returned for the current crop
 * year, and two commands route the shell to the price sheet and to the grower list.
 */
using System;
using GarsaLix.Views.Handler;
using GarsaLix.Views;
using System.Threading.Tasks;
using System.Collections.Generic;
using MIVETIX.DataModels.Read.Handler;
using Xamarin.Forms;
using System.Windows.Input;
using System.Linq;

namespace GarsaLix.ViewModels.Handler
{
    public class HandlerMenuViewModel : BaseViewModel
    {
        public HandlerMenuViewModel()
        {
            Title = "Menu";
        }

        private int _growerCount;
		public int GrowerCount
		{
			get => _growerCount;
			set
			{
				if (_growerCount == value) return;
				_growerCount = value;
				NotifyPropertyChanged(nameof(GrowerCount));
			}
		}

		protected override async Task LoadData()
		{
            var growers = await HandlerApiRequest.PerformRequestAsync<IEnumerable<Grower>>(Globals.HandlerID, "Growers?cropYear={0}", Globals.CropYear);

            // Only the count is kept; the grower list itself is not stored.
            GrowerCount = growers.Count();
        }

        public ICommand ViewPriceSheetCommand
        {
            get => new Command(async () =>
            {
                await Shell.Current.GoToAsync($"{nameof(Handler)}/{nameof(PriceSheetPage)}");
            });
        }

        public ICommand ViewGrowersCommand
        {
            get => new Command(async () =>
            {
                // The interpolated true becomes the text "True" in the query string.
                await Shell.Current.GoToAsync($"{nameof(GrowerFieldDeliveryAssignmentPage)}?isHandler={true}");
            });
        }
	}
}
