/*
 * Shows a grower's report: Shell navigation passes the growerID query value into GrowerID, and
 * each time the page appears it binds to a new ReportingViewModel for that ID.
 */
using GarsaLix.ViewModels.Handler.Report;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GarsaLix.Views.Handler.Report
{
    [QueryProperty(nameof(GrowerID), "growerID")]

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReportPage : BasePage
    {
        string _growerID;

        public ReportPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // A null ID converts to 0, while non-numeric text makes Convert.ToInt32 throw.
            BindingContext = new ReportingViewModel(Convert.ToInt32(GrowerID));
        }

        public string GrowerID
        {
            get { return _growerID; }
            set
            {
                if (string.Equals(_growerID, value, StringComparison.Ordinal))
                {
                    return;
                }

                // Query values can arrive URL-escaped, so they are decoded before being stored.
                _growerID = Uri.UnescapeDataString(value);
                OnPropertyChanged();
            }
        }
    }
}
