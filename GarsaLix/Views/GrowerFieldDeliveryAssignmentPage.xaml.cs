/*
 * Chooses the page's view model each time it appears, from the "isHandler" navigation query value:
 * the handler view model when that value reads as true, otherwise the grower one.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using GarsaLix.ViewModels.Huller;
using GarsaLix.ViewModels.Handler;

namespace GarsaLix.Views
{
    [QueryProperty(nameof(IsHandler), "isHandler")]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GrowerFieldDeliveryAssignmentPage : BasePage
    {
        string _isHandler;
        public GrowerFieldDeliveryAssignmentPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // A null value gives false, so the grower view model is used. Text other than "true"
            // or "false" (any case) throws a FormatException.
            if (Convert.ToBoolean(IsHandler))
                BindingContext = new HandlerGrowerFieldDeliveryAssignmentViewModel();
            else
                BindingContext = new GrowerFieldDeliveryAssignmentViewModel();
        }

        public string IsHandler
        {
            get { return _isHandler; }
            set
            {
                if (string.Equals(_isHandler, value, StringComparison.Ordinal))
                    return;
                // Decodes percent-encoded text from the query string before storing it.
                _isHandler = Uri.UnescapeDataString(value);
                OnPropertyChanged();
            }
        }
    }
}
