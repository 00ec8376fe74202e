/*
 * Notifications screen that loads its XAML layout, then binds it to a new view model.
 */
using GarsaLix.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GarsaLix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationsPage : BasePage
    {
        public NotificationsPage()
        {
            InitializeComponent();
            // Each page instance gets its own view model.
            BindingContext = new NotificationsViewModel();
        }
    }
}
