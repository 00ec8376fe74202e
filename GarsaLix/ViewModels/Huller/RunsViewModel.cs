/*
 * Shows one grower's runs for a given huller and crop year. LoadData makes three calls in turn:
 * huller information for the small logo, the run setting that picks the turnout column label, and
 * the runs themselves. ShowReportCommand takes a run number, fetches that run's report and opens
 * it in a PDF viewer. It shows an alert if anything fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using MIVETIX.DataModels.Read;
using MIVETIX.Api;
using MIVETIX.Api.Huller;
using System.Windows.Input;
using GarsaLix.Views;

namespace GarsaLix.ViewModels.Huller
{
    public class RunsViewModel : BaseViewModel
    {
        private int _growerID, _hullerID;
        private IEnumerable<Run> _runs;
        public IEnumerable<Run> Runs
        {
            get { return _runs; }
            set { if (Equals(Runs, value)) { return; } _runs = value; NotifyPropertyChanged(nameof(Runs)); }
        }

        public RunsViewModel(int growerID, int hullerID, int cropYear, string growerName)
        {
            _growerID = growerID;
            _hullerID = hullerID;
            Title = growerName ?? "";
            Subtitle = $"Runs {cropYear}";
            CropYear = cropYear;
        }

        private string _turnoutDescription;
        public string TurnoutDescription { get => _turnoutDescription; set => SetTurnoutDescription(value); }
        private ImageSource _image;
        public ImageSource Image { get => _image; set => SetImage(value); }

        protected override async Task LoadData()
        {
            var hullerInformation = await ApiProvider.Get<IHullerInformationModule>().GetHullerInformation(new ApiRequestContext { CropYear = CropYear, HullerID = _hullerID});
            Image = hullerInformation.SmallLogoPath;


            var runSetting = await ApiProvider.Get<IRunModule>().GetRunSetting(new ApiRequestContext { CropYear = CropYear, HullerID = _hullerID });
            // A TurnoutType of exactly 3 selects the "Clean Turnout" label; every other value
            // gives "Turnout".
            TurnoutDescription = runSetting.TurnoutType == 3 ? "Clean Turnout" : "Turnout";

            // Unlike the loads list, no prior-year flag is passed for runs.
            Runs = await ApiProvider.Get<IRunModule>().GetRuns(new ApiRequestContext { CropYear = CropYear, HullerID = _hullerID }, _growerID);
            RecordsExist = Runs != null && Runs.Count() > 0;
        }

        public ICommand ShowReportCommand =>   new Command(async (param) =>
        {
            try
            {
                IsLoading = true;
                // The parameter must be a boxed int. Anything else throws here inside the try,
                // lands in the generic catch and shows "An error has occurred".
                var runNumber = (int)param;

                var result = await ApiProvider.Get<IReportModule>().RunReport(new ApiRequestContext { CropYear = CropYear, HullerID = _hullerID}, _growerID, runNumber);

                // The report result goes straight to a PDFViewer page titled "Run Report".
                await Application.Current.MainPage.Navigation.PushAsync(new PDFViewer(result, "Run Report"));
            }
            catch (GarsaLix.ApiResponseException ex)
            {
                // API errors are logged and show their own message, while finally clears IsLoading
                // whatever the outcome.
                System.Console.WriteLine(ex);

                await Application.Current.MainPage?.DisplayAlert("Error", ex.Message, "OK");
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

        
        private void SetTurnoutDescription(string value)
        {
            // string.Equals compares ordinally and treats two nulls as equal.
            if (string.Equals(_turnoutDescription, value))
                return;
            _turnoutDescription = value;
            NotifyPropertyChanged(nameof(TurnoutDescription));
        }

        private void SetImage(ImageSource value)
        {
            if (Equals(_image, value))
                return;
            _image = value;
            NotifyPropertyChanged(nameof(Image));
        }
    }
}
