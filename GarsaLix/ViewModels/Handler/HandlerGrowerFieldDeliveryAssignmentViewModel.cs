/*
 * Builds the handler's grower list for the current crop year. LoadData fetches the growers through
 * the handler API and turns each grower's fields into description and net-weight pairs. It
 * publishes that list and then the summed weight of all fields. Both properties go through setters
 * that raise a change notification only when the value differs. Tapping a grower runs
 * SelectedGrowerFieldDeliveryCommand, which opens that grower's menu page on the main navigation
 * stack.
 */
using MIVETIX.DataModels.Read;
using MIVETIX.DataModels.Read.Handler;
using GarsaLix.Views.Handler;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace GarsaLix.ViewModels.Handler
{
    public class HandlerGrowerFieldDeliveryAssignmentViewModel : BaseViewModel
    {
        private IEnumerable<GrowerFieldDeliveryAsignment> _growerFieldAssignments;
        public IEnumerable<GrowerFieldDeliveryAsignment> GrowerFieldAssignments { get => _growerFieldAssignments; set => SetGrowerFieldAssignments(value); }

        public HandlerGrowerFieldDeliveryAssignmentViewModel()
        {
            Title = "Growers";
        }

        private int _TotalDeliveryWeight;
        public int TotalDeliveryWeight { get => _TotalDeliveryWeight; set => SetTotalDeliveryWeight(value); }

        protected override async Task LoadData()
        {
            var growerFieldAssignments = new List<GrowerFieldDeliveryAsignment>();

            var growers = await HandlerApiRequest.PerformRequestAsync<IEnumerable<Grower>>(Globals.HandlerID, "Growers?cropYear={0}", Globals.CropYear);
            foreach (var grower in growers)
            {
                // Each field becomes a pair keyed by its description, held in a list rather than a
                // dictionary, so fields that share a description stay separate.
                growerFieldAssignments.Add(new GrowerFieldDeliveryAsignment
                {
                    GrowerID = grower.ID,
                    GrowerName = grower.Name,
                    FieldsWithWeights = grower.Fields.Select(x => new System.Collections.Generic.KeyValuePair<string, int>(x.Description, x.NetDeliveryWeight)).ToList()
                });
            }

            GrowerFieldAssignments = growerFieldAssignments;
            // With no growers the method returns before the total is computed, so
            // TotalDeliveryWeight keeps whatever value it had before.
            if ( GrowerFieldAssignments == null || GrowerFieldAssignments.Count() == 0)
            {
                RecordsExist = false;
                return;
            }
            // Sums the net weight of every field of every grower. For example, one grower with
            // fields of 100 and 250 plus another with 50 gives 400. DefaultIfEmpty makes growers
            // with no fields at all sum to 0.
            TotalDeliveryWeight = GrowerFieldAssignments.SelectMany(x => x.FieldsWithWeights.Select(y => y.Value)).DefaultIfEmpty().Sum();
        }

        /// <summary>
        /// The parameter must be the tapped GrowerFieldDeliveryAsignment; any other type makes the
        /// cast throw.
        /// </summary>
        public ICommand SelectedGrowerFieldDeliveryCommand => new Command(async (param) =>
        {
            var selectedItem = (GrowerFieldDeliveryAsignment)param;
            var viewModel = new HandlerGrowerMenuViewModel(selectedItem.GrowerID, selectedItem.GrowerName);
            await Application.Current.MainPage.Navigation.PushAsync(new HandlerGrowerMenuPage(viewModel)); 
        });

        private void SetGrowerFieldAssignments(IEnumerable<GrowerFieldDeliveryAsignment> value)
        {
            // List references are compared, so each new list built by LoadData raises a
            // notification.
            if (Equals(_growerFieldAssignments, value))
                return;

            _growerFieldAssignments = value;
            NotifyPropertyChanged(nameof(GrowerFieldAssignments));
        }

        private void SetTotalDeliveryWeight(int value)
        {
            if (_TotalDeliveryWeight == value)
                return;

            _TotalDeliveryWeight = value;
            NotifyPropertyChanged(nameof(TotalDeliveryWeight));
        }
    }
}
