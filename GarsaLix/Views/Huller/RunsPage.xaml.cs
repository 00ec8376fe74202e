/*
 * Shows runs for one grower, huller and crop year, taking those values as text from Shell
 * navigation query parameters. Each parameter's setter stores the URL-unescaped form and raises a
 * change notification. When the page appears, the three ID values are converted to integers and,
 * with the grower name, passed to a newly built RunsViewModel that becomes the binding context.
 */
using System;
using GarsaLix.ViewModels.Huller;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GarsaLix.Views.Huller
{
    [QueryProperty(nameof(GrowerName), "growerName")]
    [QueryProperty(nameof(GrowerID), "growerID")]
    [QueryProperty(nameof(HullerID), "hullerID")]
    [QueryProperty(nameof(CropYear), "cropYear")]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RunsPage : BasePage
    {
        private string _growerID;
        
        private string _cropYear;
        private string _hullerID;
        private string _growerName;

        public RunsPage()
        {
            InitializeComponent();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            //each time this page is shown, since header might have a different turnout default, it must be reloaded.
            BindingContext = new RunsViewModel(Convert.ToInt32(GrowerID), Convert.ToInt32(HullerID), Convert.ToInt32(CropYear), GrowerName); // Reload the BindingContext to reflect any updates
        }

        public string GrowerID
        {
            get => _growerID;
            set
            {
                // The incoming raw value is compared with the stored, already-unescaped text, so
                // repeating the same plain value does nothing.
                if (string.Equals(_growerID, value, StringComparison.Ordinal))
                    return;
                // UnescapeDataString decodes percent-encoding, so "Smith%20Farms" is stored as
                // "Smith Farms".
                _growerID = Uri.UnescapeDataString(value);
                OnPropertyChanged();
            }
        }
        public string CropYear
        {
            get => _cropYear;
            set
            {
                if (string.Equals(_cropYear, value, StringComparison.Ordinal))
                    return;
                _cropYear = Uri.UnescapeDataString(value);
                OnPropertyChanged();
            }
        }

        public string HullerID
        {
            get => _hullerID;
            set
            {
                if (string.Equals(_hullerID, value, StringComparison.Ordinal))
                    return;
                _hullerID = Uri.UnescapeDataString(value);
                OnPropertyChanged();
            }
        }


        public string GrowerName
        {
            get => _growerName;
            set
            {
                if (string.Equals(_growerName, value, StringComparison.Ordinal))
                    return;
                // The name is kept as text and passed to the view model unconverted.
                _growerName = Uri.UnescapeDataString(value);
                OnPropertyChanged();
            }
        }


    }
}
