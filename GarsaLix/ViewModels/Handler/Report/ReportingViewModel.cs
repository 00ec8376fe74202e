/*
 * Lists the handler reports for a grower and opens the one selected. LoadData fetches the reports,
 * then the feature access list for the crop year, and SetReportAccess marks reports whose portal
 * feature is disabled before publishing them. SelectedReportCommand blocks disabled reports with
 * an alert, sends parameterized reports to the delivery report page, and downloads any other type
 * as bytes to show in the PDF viewer, keeping IsLoading true while it works.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Input;
using MIVETIX.DataModels.Read.Handler;
using GarsaLix.Views;
using GarsaLix.Views.Handler.Report;
using Xamarin.Forms;

namespace GarsaLix.ViewModels.Handler.Report
{
    public class ReportingViewModel : BaseViewModel
    {
        private int _growerID;

        private ObservableCollection<HandlerReport> _reports;
        private IEnumerable<GrowerFeatureAccess> _growerFeatureAccesses;
        public ObservableCollection<HandlerReport> Reports
        {
            get { return _reports; }
            set
            {
                if (Equals(Reports, value))
                    return;

                _reports = value;
                NotifyPropertyChanged();
            }
        }

        public IEnumerable<GrowerFeatureAccess> GrowerFeatureAccesses
        {
            get { return _growerFeatureAccesses; }
            set
            {
                if (Equals(GrowerFeatureAccesses, value))
                    return;

                _growerFeatureAccesses = value;
                NotifyPropertyChanged();
            }
        }

        public ReportingViewModel(int growerID)
        {
            Title = "Reports";

            _growerID = growerID;
        }


        public ICommand SelectedReportCommand
        {
            get
            {
                return new Command(async param =>
                {
                    try
                    {
                        // IsLoading is set before the cast, so any failure below still reaches the
                        // finally block that clears it.
                        IsLoading = true;
                        // A null parameter leaves report null, so reading DisableReport throws and
                        // the general catch shows "An error has occurred".
                        var report = (HandlerReport)param;
                        if (report.DisableReport)
                        {
                            // Cleared before the alert so the loading state is off while it shows;
                            // the finally block clears it again.
                            IsLoading = false;
                            await Application.Current.MainPage?.DisplayAlert("Disabled", "Your handler has disabled the feature", "OK");
                           return;
                        }
                        // Parameterized reports open the delivery page; every other type is
                        // downloaded as bytes and shown in the PDF viewer.
                        if (report.Type == HandlerReport.ReportType.Parameterized)
                        {
                            await Xamarin.Forms.Shell.Current.GoToAsync($"Handler/{nameof(DeliveryReportPage)}?growerID={_growerID}");
                        }
                        else
                        {
                            // The report's own URL is requested as bytes; an ApiResponseException
                            // from this or the navigation shows its message, and any other
                            // exception shows a generic alert.
                            var response = await HandlerApiRequest.ReportRequestAsync<byte[]>(report.URL);

                            await Application.Current.MainPage.Navigation.PushAsync(new PDFViewer(response, report.Description));
                        }
                    }
                    catch (GarsaLix.ApiResponseException arex)
                    {
                        Console.WriteLine(arex);
                        await Application.Current.MainPage?.DisplayAlert("Error", arex.Message, "OK");
                    }
                    catch (Exception)
                    {
                        await Application.Current.MainPage?.DisplayAlert("Error", "An error has occurred", "OK");
                    }
                    finally
                    {
                        IsLoading = false;
                    }
                });
            }
        }

        protected override async Task LoadData()
        {
            // Both lists are fetched before SetReportAccess, which assigns Reports only after
            // every report's flag is set.
            var reports = await HandlerApiRequest.PerformRequestAsync<IEnumerable<HandlerReport>>(Globals.HandlerID, $"grower/{{0}}/handlergrowerreports?cropYear={{1}}", _growerID, Globals.CropYear);

            this.GrowerFeatureAccesses = await HandlerApiRequest.PerformRequestAsync<IEnumerable<GrowerFeatureAccess>>(Globals.HandlerID, $"features?cropYear={{0}}", Globals.CropYear);

            SetReportAccess(reports, this.GrowerFeatureAccesses);
        }

        /// <summary>
        /// Checks every report against every access entry. A report is disabled when any entry with
        /// the same portal feature ID has Disable set to true; entries whose Disable is null or
        /// false never clear a flag already set. For example, a report with feature ID 5 and
        /// entries {5, null} and {5, true} ends up disabled.
        /// </summary>
        private void SetReportAccess(IEnumerable<HandlerReport> reports, IEnumerable<GrowerFeatureAccess> growerFeatureAccesses)
        {

            foreach (var report in reports)
            {
                foreach (var access in growerFeatureAccesses)
                {
                    if (access.Disable.HasValue && report.GrowerPortalFeatureID == access.GrowerPortalFeatureID)
                    {
                        if (access.Disable.Value)
                        {
                            report.DisableReport = access.Disable.Value;
                        }
                    }
                }
            }
           Reports = new ObservableCollection<HandlerReport>(reports);
        }

    }
}
