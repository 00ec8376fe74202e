using GarsaLix.UserControl;
using GarsaLix.ViewModels;
using GarsaLix.ViewModels.Handler.USDA;
using System;
using Telerik.XamarinForms.PdfViewer;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GarsaLix.Views.Handler.USDA
{
    [QueryProperty("USDAID", "usdaID")]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BinsPage : BasePage
    {

        string _usdaID;

        public BinsPage()
        {
            InitializeComponent();

        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Every appearance builds a new view model, so returning to the page reloads the bins.
            // A null ID becomes 0; non-numeric text throws FormatException.
            BindingContext = new BinsViewModel(Convert.ToInt32(USDAID));
        }
        public string USDAID
        {
            get => _usdaID;
            set
            {
                // This compares against the stored, already unescaped value, so an encoded repeat
                // is not caught here.
                if (string.Equals(_usdaID, value, StringComparison.Ordinal))
                    return; // The same value; nothing to update

                // The incoming value is often Uri-encoded so that it can pass successfully via a Uri.
                _usdaID = Uri.UnescapeDataString(value);

                OnPropertyChanged();
            }
        }
    }
}
