/*
 * Builds the page from its compiled XAML, then binds it to a new view model.
 */
using GarsaLix.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GarsaLix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RecentActivityPage : BasePage
    {

        public RecentActivityPage()
        {
            InitializeComponent();

            // Each page instance gets its own, unshared view model.
            BindingContext = new RecentActivityViewModel();
        }
    }
}
