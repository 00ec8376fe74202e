using GarsaLix.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GarsaLix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsPage : BasePage
    {
        public SettingsPage()
        {
            InitializeComponent();
            // Each row's tap command and the version text bind against this view model.
            BindingContext = new SettingsViewModel();
        }
    }
}
