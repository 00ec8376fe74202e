/*
 * Shell navigation sets the grower ID from the "growerID" query parameter, unescaping it, and each
 * time the page appears a new ReportsViewModel is bound using that ID converted to an integer.
 */
using System;
using GarsaLix.ViewModels.Huller;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GarsaLix.Views.Huller
{
    [QueryProperty(nameof(GrowerID), "growerID")]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReportsPage : BasePage
    {
        private string _growerID;

        public ReportsPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // A null GrowerID converts to 0, while non-numeric text throws FormatException.
            BindingContext = new ReportsViewModel(Convert.ToInt32(GrowerID));
        }

        public string GrowerID
        {
            get => _growerID;
            set
            {
                // Identical values return early, so no unescape or change notification happens.
                if (string.Equals(_growerID, value, StringComparison.Ordinal))
                    return;

                _growerID = Uri.UnescapeDataString(value);
                OnPropertyChanged();
            }
        }
    }
}
