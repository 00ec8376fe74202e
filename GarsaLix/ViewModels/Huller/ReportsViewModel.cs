/*
 * Loads the list of available reports and turns a tapped report into a PDF page. LoadData fills
 * Reports from IReportModule.GetReports. SelectedReportCommand passes the tapped Report to
 * LoadReport. LoadReport picks one IReportModule call by the report's GrowerReportID, sends it the
 * stored grower ID, and pushes a PDFViewer with the returned bytes. Crop year and huller are read
 * from Globals at each call rather than stored, and IsLoading is set while a report is being
 * fetched.
 */
using MIVETIX.Api;
using MIVETIX.Api.Huller;
using MIVETIX.DataModels.Read;
using GarsaLix.Views;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace GarsaLix.ViewModels.Huller
{
    /// <summary>
    /// Lists the reports offered for the current huller and crop year, and opens the chosen one as
    /// a PDF for this grower.
    /// </summary>
    public class ReportsViewModel : BaseViewModel
    {
        /// <summary>
        /// Set once in the constructor, and sent as the grower argument of every per-report
        /// request.
        /// </summary>
        private int _growerID;
        private IEnumerable<Report> _reports;
        /// <summary>
        /// Bound by the page. LoadData replaces it on each load with whatever GetReports returns,
        /// null included.
        /// </summary>
        public IEnumerable<Report> Reports
        {
            get { return _reports; }
            // Assigning the same instance again is a no-op, so changing the contents of an
            // existing list raises no notification.
            set { if (Equals(Reports, value)) { return; } _reports = value; NotifyPropertyChanged(nameof(Reports)); }
        }

        /// <summary>
        /// Only the grower is captured here, so a change to Globals.CropYear or Globals.HullerID
        /// between loading the list and tapping a report affects the report request.
        /// </summary>
        public ReportsViewModel(int growerID)
        {
            _growerID = growerID;
            Title = "Reports";
        }

        /// <summary>
        /// Each read returns a new Command. The parameter is expected to be a Report.
        /// </summary>
        public ICommand SelectedReportCommand => new Command(async (param) =>
        {
            // The cast runs before LoadReport's try block, so a parameter of another type is not
            // turned into an alert there. A null parameter casts to null, and LoadReport then
            // returns at once.
            var selectedReport = (Report)param;
            await LoadReport(selectedReport);
        });

        /// <summary>
        /// Shared by the command. Every exit goes through finally, so IsLoading is false afterwards
        /// whether the report opened, failed, or was skipped.
        /// </summary>
        private async Task LoadReport(Report selectedReport)
        {
            // ApiResponseException text is shown to the user. Any other failure, including
            // navigation, shows a generic message.
            try
            {
                // Returning here still runs the finally block, so IsLoading ends false.
                if (selectedReport == null) { return; }
                // Set only after the null check, so an empty selection never shows the loading
                // state.
                IsLoading = true;

                // Each GrowerReportID maps to one IReportModule call, and every call takes the
                // same Globals context and this grower. A new report needs its own branch with its
                // ID.
                byte[] report = null;
                // The IDs are compared in order and the first match wins. An ID with no branch,
                // such as 8 or 17, leaves report null, and the viewer is still pushed with that
                // null.
                if (selectedReport.GrowerReportID == 1)
                {
                    // ID 1 requests field ticket deliveries for this grower in the Globals year
                    // and huller.
                    report = await ApiProvider.Get<IReportModule>().FieldTicketDeliveries(new ApiRequestContext { CropYear = Globals.CropYear, HullerID = Globals.HullerID }, _growerID);
                }
                else if (selectedReport.GrowerReportID == 2)
                {
                    report = await ApiProvider.Get<IReportModule>().GetCurrentStockpile(new ApiRequestContext { CropYear = Globals.CropYear, HullerID = Globals.HullerID }, _growerID);
                }
                else if (selectedReport.GrowerReportID == 3)
                {
                    report = await ApiProvider.Get<IReportModule>().StockpileHistory(new ApiRequestContext { CropYear = Globals.CropYear, HullerID = Globals.HullerID }, _growerID);
                }
                else if (selectedReport.GrowerReportID == 4)
                {
                    report = await ApiProvider.Get<IReportModule>().GetTurnoutByGrowerFieldVariety(new ApiRequestContext { CropYear = Globals.CropYear, HullerID = Globals.HullerID }, _growerID);
                }
                else if (selectedReport.GrowerReportID == 5)
                {
                    report = await ApiProvider.Get<IReportModule>().GetTurnoutByRun(new ApiRequestContext { CropYear = Globals.CropYear, HullerID = Globals.HullerID }, _growerID);
                }
                else if (selectedReport.GrowerReportID == 6)
                {
                    report = await ApiProvider.Get<IReportModule>().GetManifests(new ApiRequestContext { CropYear = Globals.CropYear, HullerID = Globals.HullerID }, _growerID);
                }
                else if (selectedReport.GrowerReportID == 7)
                {
                    report = await ApiProvider.Get<IReportModule>().RunSummary(new ApiRequestContext { CropYear = Globals.CropYear, HullerID = Globals.HullerID }, _growerID);
                }
                else if (selectedReport.GrowerReportID == 9)
                {
                    // The THC and Adj variants are separate calls with their own IDs, not options
                    // on the plain turnout calls.
                    report = await ApiProvider.Get<IReportModule>().GetTHCTurnoutByRun(new ApiRequestContext { CropYear = Globals.CropYear, HullerID = Globals.HullerID }, _growerID);
                }
                else if (selectedReport.GrowerReportID == 10)
                {
                    report = await ApiProvider.Get<IReportModule>().GetTHCTurnoutByGrowerFieldVariety(new ApiRequestContext { CropYear = Globals.CropYear, HullerID = Globals.HullerID }, _growerID);
                }
                else if (selectedReport.GrowerReportID == 11)
                {
                    report = await ApiProvider.Get<IReportModule>().GetUncommittedProduct(new ApiRequestContext { CropYear = Globals.CropYear, HullerID = Globals.HullerID }, _growerID);
                }
                else if (selectedReport.GrowerReportID == 12)
                {
                    report = await ApiProvider.Get<IReportModule>().GetDeliveryCommitmentSummary(new ApiRequestContext { CropYear = Globals.CropYear, HullerID = Globals.HullerID }, _growerID);
                }
                else if (selectedReport.GrowerReportID == 13)
                {
                    report = await ApiProvider.Get<IReportModule>().AdjTurnoutByRun(new ApiRequestContext { CropYear = Globals.CropYear, HullerID = Globals.HullerID }, _growerID);
                }
                else if (selectedReport.GrowerReportID == 14)
                {
                    report = await ApiProvider.Get<IReportModule>().AdjTurnoutByGrowerFieldVariety(new ApiRequestContext { CropYear = Globals.CropYear, HullerID = Globals.HullerID }, _growerID);
                }
                else if (selectedReport.GrowerReportID == 15)
                {
                    report = await ApiProvider.Get<IReportModule>().AdjRunSummary(new ApiRequestContext { CropYear = Globals.CropYear, HullerID = Globals.HullerID }, _growerID);
                }
                else if (selectedReport.GrowerReportID == 16)
                {
                    report = await ApiProvider.Get<IReportModule>().CommitmentByHandler(new ApiRequestContext { CropYear = Globals.CropYear, HullerID = Globals.HullerID }, _growerID);
                }
                // The description from the report list becomes the viewer's title.
                await Application.Current.MainPage.Navigation.PushAsync(new PDFViewer(report, selectedReport.GrowerReportDescription));
            }
            catch (GarsaLix.ApiResponseException ex)
            {
                // Only this branch writes the exception to the console. The general branch below
                // shows its alert without logging.
                System.Console.WriteLine(ex);

                await Application.Current.MainPage?.DisplayAlert("Error", ex.Message, "OK");
            }
            catch (System.Exception)
            {
                // Covers failures from any report call, from navigation, or from the viewer's
                // constructor, and the details are hidden from the user.
                await Application.Current.MainPage?.DisplayAlert("Error", "An error has occurred", "OK");
            }
            finally
            {
                // Runs after either alert has been dismissed, because both alerts are awaited
                // inside their catch blocks.
                IsLoading = false;
            }
        }

        /// <summary>
        /// The list is requested without the grower. Only the selected report's request is per
        /// grower.
        /// </summary>
        protected override async Task LoadData()
        {
            // The list comes back from the same Globals context the report requests use, so IDs
            // offered here are matched against the chain in LoadReport.
            Reports = await ApiProvider.Get<IReportModule>().GetReports(new ApiRequestContext { CropYear = Globals.CropYear, HullerID = Globals.HullerID });
        }
    }
}
