/*
 * Takes a grower ID from the navigation query, decodes and stores it, and binds the page to a new
 * manifest view model for that ID each time the page appears.
 */
namespace GarsaLix.Views.Handler.Shipment
{
    using System;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using GarsaLix.ViewModels.Handler.Shipment;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    [QueryProperty(nameof(GrowerID), "growerID")]
    public partial class ManifestPage : BasePage
    {
        private string _growerID;

        public ManifestPage() => InitializeComponent();

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // A null ID converts to 0, while non-numeric text throws a FormatException.
            BindingContext = new ManifestViewModel(Convert.ToInt32(GrowerID));
        }

        public string GrowerID
        {
            get => _growerID;
            set
            {
                if (string.Equals(_growerID, value, StringComparison.Ordinal)) return;
                // Query values arrive URI-escaped, so they are decoded before being stored.
                _growerID = Uri.UnescapeDataString(value);
                OnPropertyChanged(nameof(GrowerID));
            }
        }
    }
}
