using GarsaLix.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GarsaLix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {
        public LoginPage()
        {
            InitializeComponent();
            // The Login button hands the password Entry itself to LoginCommand.
            BindingContext = new LoginViewModel();
        }
    }
}
