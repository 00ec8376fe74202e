/*
 * Lists a grower's delivery reports for the current crop year. When one is selected, the command
 * downloads that report as a PDF and pushes a viewer page titled with the report's description.
 */
using Xamarin.Forms;
using System;
using System.Windows.Input;
using GarsaLix.Views.Handler.Report;
using System.Threading.Tasks;
using System.Collections.Generic;
using MIVETIX.DataModels.Read.Handler;
using GarsaLix.Views;

namespace GarsaLix.ViewModels.Handler.Report
{
    public class DeliveryReportViewModel : BaseViewModel
    {
        private int _growerID;
        public DeliveryReportViewModel(int growerID)
        {
            Title = "Delivery Report";
            _growerID = growerID;
        }

        private IEnumerable<HandlerReport> _reports;
        public IEnumerable<HandlerReport> DeliveryReports
        {
            get => _reports;
            set
            {
                if (Equals(DeliveryReports, value)) return;
                _reports = value;
                NotifyPropertyChanged(nameof(DeliveryReports));
            }
        }

        /// <summary>
        /// The parameter must be a HandlerReport. IsLoading is raised for the download and cleared
        /// in finally on every path. An API error shows its own message and is also written to the
        /// console, while any other failure shows a generic alert.
        /// </summary>
        public ICommand SelectedReportCommand
        {
            get => new Command(async param =>
            {
                try
                {
                    IsLoading = true;

                    var report = (HandlerReport)param;

                    // The report's own URL is passed as given, rather than being built from the
                    // handler and grower IDs like the list request.
                    var pdf = await HandlerApiRequest.ReportRequestAsync<byte[]>(report.URL);

                    await Application.Current.MainPage.Navigation.PushAsync(new PDFViewer(pdf, report.Description));
                }
                catch (GarsaLix.ApiResponseException e)
                {
                    Console.WriteLine(e);
                    await Application.Current.MainPage?.DisplayAlert("Error", e.Message, "OK");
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

        protected override async Task LoadData()
        {
            DeliveryReports = await HandlerApiRequest.PerformRequestAsync<IEnumerable<HandlerReport>>(Globals.HandlerID, "grower/{0}/handlergrowerdeliveryreports?cropYear={1}", _growerID, Globals.CropYear);
        }
    }
}
