/*
 * Shows a grower's loads for one huller and crop year. Shell navigation fills the four query
 * parameters into the string properties below, and each setter stores the URL-unescaped value.
 * Each time the page appears, it converts three of those values to integers and binds a newly
 * built LoadsViewModel.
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
    public partial class LoadsPage : BasePage
    {
        public LoadsPage()
        {
            InitializeComponent();
        }

        string _growerID;
        public string GrowerID
        {
            get { return _growerID; }
            set
            {
                if (!string.Equals(_growerID, value, StringComparison.Ordinal))
                {
                    // Query values arrive URL-escaped, so %20 is stored as a space. The ordinal
                    // check above compares the raw incoming value, not the unescaped one.
                    _growerID = Uri.UnescapeDataString(value);

                    OnPropertyChanged();
                }
            }
        }

        string _cropYear;
        public string CropYear
        {
            get { return _cropYear; }
            set
            {
                if (!string.Equals(_cropYear, value, StringComparison.Ordinal))
                {
                    _cropYear = Uri.UnescapeDataString(value);

                    OnPropertyChanged();
                }
            }
        }

        string _hullerID;
        public string HullerID
        {
            get { return _hullerID; }
            set
            {
                if (!string.Equals(_hullerID, value, StringComparison.Ordinal))
                {
                    _hullerID = Uri.UnescapeDataString(value);

                    OnPropertyChanged();
                }
            }
        }

        string _growerName;
        public string GrowerName
        {
            get { return _growerName; }
            set
            {
                if (!string.Equals(_growerName, value, StringComparison.Ordinal))
                {
                    // The grower name is passed to the view model as text, so unescaping matters
                    // most here for display.
                    _growerName = Uri.UnescapeDataString(value);

                    OnPropertyChanged();
                }
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // This runs on every appearance, so returning to the page rebuilds the view model.
            // Convert.ToInt32 gives 0 for a null value and throws FormatException for non-numeric
            // text.
            BindingContext = new LoadsViewModel(Convert.ToInt32(GrowerID), Convert.ToInt32(HullerID), Convert.ToInt32(CropYear), GrowerName);
        }
    }
}
