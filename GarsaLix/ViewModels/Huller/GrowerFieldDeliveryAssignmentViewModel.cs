/*
 * Loads the grower field delivery assignments for the current huller and crop year, adds up their
 * field weights into one total, and opens a grower menu page when an assignment is chosen.
 * LoadData sets GrowerFieldAssignments first, and the total is derived from it. When the list
 * comes back null or empty, RecordsExist is cleared and the total keeps its previous value.
 */
using MIVETIX.Api.Huller;
using MIVETIX.DataModels.Read;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace GarsaLix.ViewModels.Huller
{
	public class GrowerFieldDeliveryAssignmentViewModel : BaseViewModel
	{
		public GrowerFieldDeliveryAssignmentViewModel()
		{
			Title = "Growers";
		}
		private int _totalDeliveryWeight;

		public int TotalDeliveryWeight
		{
			get => _totalDeliveryWeight;
			set
			{
				if (_totalDeliveryWeight == value)
					return;

				_totalDeliveryWeight = value;
				NotifyPropertyChanged(nameof(TotalDeliveryWeight));
			}
		}

		private IEnumerable<GrowerFieldDeliveryAsignment> _growerFieldAssignments;
		public IEnumerable<GrowerFieldDeliveryAsignment> GrowerFieldAssignments
		{

			get => _growerFieldAssignments;
			set
			{
				if (Equals(GrowerFieldAssignments, value))
					return;

				_growerFieldAssignments = value;
				NotifyPropertyChanged(nameof(GrowerFieldAssignments));
			}
		}
		protected override async Task LoadData()
		{
			GrowerFieldAssignments = await ApiProvider.Get<IGrowerFieldAssignmentModule>()
				.GetGrowerFieldDeliveryAssignments(new MIVETIX.Api.ApiRequestContext { HullerID = Globals.HullerID, CropYear = Globals.CropYear });
			if (GrowerFieldAssignments == null || GrowerFieldAssignments.Count() == 0)
			{
				RecordsExist = false;
				return;
			}
			// Flattens the FieldsWithWeights values of every assignment into one sequence. For
			// example, fields of 100 and 250 on one assignment and 50 on another give 400.
			// DefaultIfEmpty(0) makes the sum 0 when no assignment has fields.
			TotalDeliveryWeight = GrowerFieldAssignments.SelectMany(x => x.FieldsWithWeights.Select(y => y.Value)).DefaultIfEmpty(0).Sum();
		}
		public ICommand SelectedGrowerFieldDeliveryCommand => new Command<object>(async param =>
		{
			// The parameter must be a GrowerFieldDeliveryAsignment, or the cast throws.
			GrowerFieldDeliveryAsignment growerField = (GrowerFieldDeliveryAsignment)param;
			var growerMenu = new GrowerMenuViewModel(growerField.GrowerID, growerField.GrowerName);
			await Application.Current.MainPage.Navigation.PushAsync(new Views.Huller.GrowerMenuPage(growerMenu));
		});
	}
}
