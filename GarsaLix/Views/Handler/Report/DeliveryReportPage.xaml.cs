/*
 * Takes a grower ID from the navigation query, unescapes it, and on each appearance binds a new
 * report view model built from it as an integer.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GarsaLix.Views.Handler.Report
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [QueryProperty(nameof(GrowerID), "growerID")]
    public partial class DeliveryReportPage : BasePage
    {
        string _growerID;

        public string GrowerID
        {
            get => _growerID;
            set
            {
                // The stored field holds the unescaped text, so escaped input never matches here
                // and is always reassigned.
                if (string.Equals(_growerID, value, StringComparison.Ordinal))
                    return;

                _growerID = Uri.UnescapeDataString(value);
                OnPropertyChanged();
            }
        }

        public DeliveryReportPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // A null ID converts to 0, and non-numeric text throws FormatException.
            BindingContext = new ViewModels.Handler.Report.DeliveryReportViewModel(Convert.ToInt32(GrowerID));
        }
    }
}
