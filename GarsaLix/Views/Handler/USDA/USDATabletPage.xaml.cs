/*
 * Receives the grower's ID and name as Shell navigation query values, stores them unescaped, and
 * each time the page appears binds it to a fresh USDAViewModel built from the numeric ID and the
 * name.
 */
using GarsaLix.ViewModels.Handler.USDA;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System;

namespace GarsaLix.Views.Handler.USDA
{
    /// <summary>
    /// Shows USDA certificates for a grower in a datagrid, with a tap-to-view bins column
    /// and a Scan column.
    /// </summary>
    [QueryProperty("GrowerName", "growerName")]
    [QueryProperty("GrowerID", "growerID")]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class USDATabletPage : BasePage
    {
        // Code-behind fields
        private string _growerID;
        private string _growerName;

        public USDATabletPage()
        {
            InitializeComponent();
        }

        public string GrowerID
        {
            get { return _growerID; }
            set
            {
                if (string.Equals(_growerID, value, StringComparison.Ordinal))
                    return;
                // Query values arrive URI-escaped, so a value such as "North%20Field" is stored as
                // "North Field".
                _growerID = Uri.UnescapeDataString(value);
                OnPropertyChanged("GrowerID");
            }
        }

        public string GrowerName
        {
            get { return _growerName; }
            set
            {
                if (string.Equals(_growerName, value, StringComparison.Ordinal))
                    return;
                _growerName = Uri.UnescapeDataString(value);
                OnPropertyChanged("GrowerName");
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Convert.ToInt32 turns "42" into 42 and a null ID into 0, but throws FormatException
            // on non-numeric text; the view model is rebuilt on every appearance.
            BindingContext = new USDAViewModel(Convert.ToInt32(GrowerID), GrowerName);
        }
    }
}
