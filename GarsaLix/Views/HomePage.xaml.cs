using GarsaLix.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GarsaLix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : BasePage
    {
        public HomePage()
        {
            InitializeComponent();
            // Setting the view model makes BasePage load the hullers, handlers and crop years.
            BindingContext = new HomeViewModel();
        }
    }
}
