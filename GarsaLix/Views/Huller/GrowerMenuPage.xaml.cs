/*
 * Builds the page from its compiled XAML, then binds its controls to the view model passed into
 * the constructor.
 */
using GarsaLix.ViewModels.Huller;
using Xamarin.Forms.Xaml;

namespace GarsaLix.Views.Huller
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GrowerMenuPage : BasePage
    {
        public GrowerMenuPage(GrowerMenuViewModel vm)
        {
            InitializeComponent();
            BindingContext = vm;
        }
    }
}
