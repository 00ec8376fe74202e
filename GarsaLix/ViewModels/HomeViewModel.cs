/*
 * Drives the home screen. LoadData fetches the user's hullers and handlers, merges their crop
 * years into one newest-first list and picks a starting year. Each change of SelectedCropYear
 * filters the full lists into the bound Hullers and Handlers and copies the year into Globals.
 * Choosing a huller or handler stores its ID and logo in Globals, checks its portal's maintenance
 * state and navigates with Shell. While a selection request runs, IsLoading is true, and its
 * failures end in an alert.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using MIVETIX.Api;
using MIVETIX.Api.General;
using MIVETIX.DataModels.Read;
using MIVETIX.DataModels.Read.Handler;
using GarsaLix.Services;
using GarsaLix.Views;
using Xamarin.Forms;

namespace GarsaLix.ViewModels
{
    public class HomeViewModel : BaseViewModel
    {
        public HomeViewModel()
        {
            // Title and SmallLogoPath come from the base view model; the logo stays null until
            // HullerRequest or HandlerRequest sets it from the chosen item.
            Title = "Home";
            SmallLogoPath = null;
        }

        #region Properties

        private List<int> cropYears;
        /// <summary>
        /// Every huller row loaded by LoadData; each row carries a single CropYear, so
        /// SelectedCropYear keeps only the rows of one year.
        /// </summary>
        private IEnumerable<HullerInformation> hullersWithYears;
        private IEnumerable<HandlerInformation> allHandlers;
        private int _selectedCropYear;
        private IEnumerable<HullerInformation> hullers;
        private IEnumerable<HandlerInformation> handlers;

        public List<int> CropYears
        {
            get { return cropYears; }
            set
            {
                // object.Equals on lists compares references, so a newly built list always raises
                // the notification even when its contents match; the other collection setters here
                // behave the same.
                if (object.Equals(this.CropYears, value))
                {
                    return;
                }

                this.cropYears = value;
                this.NotifyPropertyChanged(nameof(this.CropYears));
            }
        }

        public IEnumerable<HullerInformation> HullersWithYears
        {
            get { return hullersWithYears; }
            set
            {
                if (object.Equals(this.HullersWithYears, value))
                {
                    return;
                }

                this.hullersWithYears = value;
                this.NotifyPropertyChanged(nameof(this.HullersWithYears));
            }
        }

        public IEnumerable<HandlerInformation> AllHandlers
        {
            get { return allHandlers; }
            set
            {
                if (object.Equals(this.AllHandlers, value))
                {
                    return;
                }

                this.allHandlers = value;
                this.NotifyPropertyChanged(nameof(this.AllHandlers));
            }
        }

        /// <summary>
        /// For 2024, a huller row with CropYear 2024 is kept, and a handler whose CropYears is
        /// [2023, 2024] is kept too. Both results are sorted by name, and they are null if LoadData
        /// has not yet filled the source lists.
        /// </summary>
        public int SelectedCropYear
        {
            get => _selectedCropYear;
            set
            {
                // An unchanged value skips the filtering entirely. The field starts at 0, so
                // selecting 0 on first load (no crop years found) leaves Hullers and Handlers
                // unset.
                if (_selectedCropYear == value) return;
                _selectedCropYear = value;
                NotifyPropertyChanged(nameof(SelectedCropYear));
                Hullers = HullersWithYears?
                    .Where(x => x.CropYear == value)
                    .OrderBy(y => y.HullerName)
                    .ToList();

                Handlers = AllHandlers?
                        .Where(f => f.CropYears.Contains(value))
                        .OrderBy(y => y.HandlerName)
                        .ToList();

                //set globals
                Globals.CropYear = value;
                Subtitle = $"{Globals.CropYear}";
            }
        }

        /// <summary>
        /// Read from Globals on each access with no change notification; Globals.Name is filled by
        /// LoginViewModel.Login.
        /// </summary>
        public string UserFullName => Globals.Name;

        #endregion

        #region Commands

        /// <summary>
        /// Each read builds a new Command. The parameter must be the tapped HullerInformation here,
        /// and a HandlerInformation for the handler command.
        /// </summary>
        public ICommand SelectedHullerCommand => new Command(async (param) => await HullerRequest(param));

        public ICommand SelectedHandlerCommand => new Command(async (param) => await HandlerRequest(param));

        /// <summary>
        /// Both API checks start at once. Maintenance wins: it shows an alert and stays on this
        /// page. Otherwise, existing price sheets lead to the handler menu, and their absence leads
        /// to the assignment page in handler mode.
        /// </summary>
        private async Task HandlerRequest(object param)
        {
            try
            {
                IsLoading = true;

                // If the parameter is not a HandlerInformation, handler is null and the next line
                // throws; the catch turns that into the generic error alert.
                HandlerInformation handler = param as HandlerInformation;
                Globals.HandlerID = handler.HandlerID;
                SmallLogoPath = handler.LogoPath;
                Globals.SmallLogoPath = handler.LogoPath;
                NotifyPropertyChanged(nameof(SmallLogoPath));

                var serverCheckTask = HandlerApiRequest.PerformRequestAsync<bool>(handler.HandlerID, "Features/MaintenanceStatus");
                // Globals.HandlerID was just set from handler, so both requests target the same
                // handler.
                var growerAssignmentsTask = HandlerApiRequest.PerformRequestAsync<bool>(Globals.HandlerID, "PriceSheets");

                // If either request fails, awaiting WhenAll rethrows and control moves to the
                // catch, so neither result is used.
                await Task.WhenAll(serverCheckTask, growerAssignmentsTask);

                if (serverCheckTask.Result)
                {
                    await Application.Current.MainPage?.DisplayAlert("Server Maintenance", $"{handler.HandlerName}'s Portal is down for maintenance", "OK");
                    return;
                }

                if (growerAssignmentsTask.Result)
                {
                    await Shell.Current.GoToAsync("Handler/HandlerMenuPage");
                }
                else
                {
                    await Shell.Current.GoToAsync($"{nameof(GrowerFieldDeliveryAssignmentPage)}?" +
                        $"isHandler={true}");
                }
            }
            catch (Exception)
            {
                await Application.Current.MainPage?.DisplayAlert("Error", "An error has occurred", "OK");
            }
            finally
            {
                IsLoading = false;
            }
        }

        private async Task HullerRequest(object param)
        {
            try
            {
                IsLoading = true;

                HullerInformation huller = param as HullerInformation;
                Globals.HullerID = huller.HullerID;

                SmallLogoPath = huller.SmallLogoPath;
                Globals.SmallLogoPath = huller.SmallLogoPath;
                NotifyPropertyChanged(nameof(SmallLogoPath));

                // The ! applies to the awaited result before the is test. A false status therefore
                // shows the maintenance alert and returns, while true goes on to the assignment
                // page.
                if (!await ApiProvider.Get<IStatusModule>().GetHullerMaintenanceStatus(huller.HullerID) is true)
                {
                    await Application.Current.MainPage?.DisplayAlert("Server Maintenance", $"{huller.HullerName}'s Portal is down for maintenance", "OK");
                    return;
                }

                await LoadGrowerFieldAssignments();
            }
            catch (Exception)
            {
                await Application.Current.MainPage?.DisplayAlert("Error", "An error has occurred", "OK");
            }
            finally
            {
                IsLoading = false;
            }
        }


        /// <summary>
        /// Same price-sheet branch as HandlerRequest but without the maintenance check. An
        /// ApiResponseException shows its own message.
        /// </summary>
        private async Task LoadHandlerGrowerFieldAssignments()
        {
            IsLoading = true;

            try
            {
                bool assignmentsExists =
                    await HandlerApiRequest.PerformRequestAsync<bool>(Globals.HandlerID, "PriceSheets");

                if (assignmentsExists)
                {
                    await Shell.Current.GoToAsync("Handler/HandlerMenuPage");
                }
                else
                {
                    await Shell.Current.GoToAsync($"{nameof(GrowerFieldDeliveryAssignmentPage)}?" +
                        $"isHandler={true}");
                }
            }
            catch (GarsaLix.ApiResponseException ex)
            {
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
        }

        private async Task LoadGrowerFieldAssignments()
        {
            // The bool interpolates as "False", so the page opens with isHandler=False.
            await Shell.Current.GoToAsync($"{nameof(GrowerFieldDeliveryAssignmentPage)}?isHandler={false}");

        }

        #endregion

        #region Binding Object Properties

        public IEnumerable<MIVETIX.DataModels.Read.HullerInformation> Hullers
        {
            get { return hullers; }
            set
            {
                if (object.Equals(this.Hullers, value))
                {
                    return;
                }

                this.hullers = value;
                this.NotifyPropertyChanged(nameof(this.Hullers));
            }
        }

        public IEnumerable<HandlerInformation> Handlers
        {
            get { return handlers; }
            set
            {
                if (object.Equals(this.Handlers, value))
                {
                    return;
                }

                this.handlers = value;
                this.NotifyPropertyChanged(nameof(this.Handlers));
            }
        }

        #endregion


        #region Functions

        /// <summary>
        /// Both lists are requested with the production year held before this call, which is
        /// refreshed only afterwards. Each source gives distinct years, newest first, and a null
        /// source gives none. The union keeps one copy of each year: for example, hullers [2023,
        /// 2022] and handlers [2024, 2023] give [2024, 2023, 2022].
        /// </summary>
        protected async override Task LoadData()
        {
            List<int> hullerCropYears = new List<int>();
            List<int> handlerCropYears = new List<int>();

            //get hullers with years
            HullersWithYears = await ApiProvider.Get<IUserModule>().GetAllHullers
                (new ApiRequestContext { HullerID = Globals.HullerID, CropYear = Globals.ProductionCropYear });

            //get handlers
            AllHandlers = await ApiProvider.Get<MIVETIX.Api.Handler.IHandlerInformationModule>().GetHandlersByGrower
                (new ApiRequestContext { CropYear = Globals.ProductionCropYear });

            #region Crop Year Picker

            //if AllHandlers is not null then build handler crop years
            if (AllHandlers is not null)
            {
                handlerCropYears = AllHandlers.SelectMany(x => x.CropYears).Distinct().OrderByDescending(x => x).ToList();
            }

            //if hullers with years is not null, build huller crop years
            if (HullersWithYears is not null)
            {
                hullerCropYears = HullersWithYears.Select(x => x.CropYear).Distinct().OrderByDescending(x => x).ToList();

            }

            //join the huller and handler lists into one, removing duplicates
            CropYears = hullerCropYears.Union(handlerCropYears).OrderByDescending(x => x).ToList();

            #endregion

            Globals.ProductionCropYear = await ApiProvider.Get<MIVETIX.Api.Huller.IHullerInformationModule>().GetProductionCropYear(new ApiRequestContext());

            if (!CropYears.Contains(Globals.ProductionCropYear))
            {
                // When the production year is not listed, the newest listed year is chosen, e.g.
                // 2024 from [2024, 2023]; an empty list yields 0.
                SelectedCropYear = CropYears.FirstOrDefault();
            }
            else
            {
                SelectedCropYear = Globals.ProductionCropYear;
            }

            // Raised again because the setter stays silent when the year did not change, as on a
            // reload that picks the same year.
            NotifyPropertyChanged(nameof(SelectedCropYear));
        }

        public ICommand LoadCommand => new Command(async () => await Shell.Current.GoToAsync("Huller/LoadsPage"));

        #endregion
    }
}
