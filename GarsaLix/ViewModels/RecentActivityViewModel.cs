/*
 * Lists recent activity for the production crop year and pairs each entry with the small logo of
 * its huller. Tapping an entry opens the loads or runs page. LoadData fetches both the activities
 * and the huller information for the grower. It builds a new collection and assigns it once, so
 * the bound list gets a single change notification.
 */
using MIVETIX.Api.Huller;
using MIVETIX.DataModels.Read;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace GarsaLix.ViewModels
{
	/// <summary>
	/// Wraps an activity together with the logo path of the huller it belongs to, for display.
	/// </summary>
	public class ActivityModel
	{
		public RecentActivity RecentActivity { get; set; }
		public string SmallLogoPath { get; set; }
	}
	public class RecentActivityViewModel : BaseViewModel
	{
		public RecentActivityViewModel()
		{
			Title = "Recent Activities";
		}

		private ObservableCollection<ActivityModel> _recentActivities;
		public ObservableCollection<ActivityModel> RecentActivities
		{
			get => _recentActivities;
			set
			{
				if (Equals(RecentActivities, value))
					return;

				_recentActivities = value;
				NotifyPropertyChanged(nameof(RecentActivities));
			}
		}
		protected override async Task LoadData()
		{
			var activities = await ApiProvider.Get<IRecentActivityModule>().GetRecentActivity(new MIVETIX.Api.ApiRequestContext { CropYear = Globals.ProductionCropYear, HullerID = Globals.HullerID });
			var hullerInfo = await ApiProvider.Get<IHullerInformationModule>().GetHullersByGrower(new MIVETIX.Api.ApiRequestContext { CropYear = Globals.ProductionCropYear, HullerID = Globals.HullerID }, new HullerInformationFilter { CropYear = Globals.ProductionCropYear });
			var newActivities = new ObservableCollection<ActivityModel>();
			// Both fetches have already run by this point. An empty or null result clears
			// RecordsExist and leaves RecentActivities as it was.
			if (activities == null || activities.Count() == 0)
			{
				RecordsExist = false;
				return;
			}
			foreach (var activity in activities)
			{
				// Each activity takes the SmallLogoPath of the first huller entry whose HullerID
				// matches its own.
				newActivities.Add(new ActivityModel
				{
					RecentActivity = activity,
					SmallLogoPath = hullerInfo.First(x => x.HullerID == activity.HullerID).SmallLogoPath
				});
			}
			RecentActivities = newActivities;
		}
		public ICommand SelectedActivityCommand => new Command<object>(async (param) =>
		{
			try
			{
				IsLoading = true;
				// The parameter must be an ActivityModel. API failures are shown with their own
				// message; any other failure gets a generic alert.
				var activity = (ActivityModel)param;
				await GoToActivityDetails(activity.RecentActivity);
			}
			catch (GarsaLix.ApiResponseException ex)
			{
				await Application.Current.MainPage?.DisplayAlert("Error", ex.Message, "OK");
				return;
			}
			catch (Exception)
			{
				await Application.Current.MainPage?.DisplayAlert("Error", "An error has occurred", "OK");
				return;
			}
			finally { IsLoading = false; }
		});

		private async Task GoToActivityDetails(RecentActivity activity)
		{
			// Only the LoadWeighed and RunWeighed types navigate; other notification types do
			// nothing. The query uses the activity's own huller and local grower ID instead of
			// Globals.HullerID, together with the production crop year.
			if (activity.NotificationType == (int)Common.NotificationType.LoadWeighed)
			{
				await Shell.Current.GoToAsync($"Huller/{nameof(Views.Huller.LoadsPage)}?growerID={activity.LocalGrowerID}&hullerID={activity.HullerID}&cropYear={Globals.ProductionCropYear}&growerName={Uri.EscapeDataString(activity.GrowerName)}");
			}
			else if (activity.NotificationType == (int)Common.NotificationType.RunWeighed)
			{
				await Shell.Current.GoToAsync($"Huller/{nameof(Views.Huller.RunsPage)}?growerID={activity.LocalGrowerID}&hullerID={activity.HullerID}&cropYear={Globals.ProductionCropYear}&growerName={Uri.EscapeDataString(activity.GrowerName)}");
			}
		}

	}
}
