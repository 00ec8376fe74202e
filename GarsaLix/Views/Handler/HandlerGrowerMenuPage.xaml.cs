/*
 * Page code-behind that builds its compiled XAML layout, then binds it to the view model its
 * caller supplies.
 */
using GarsaLix.ViewModels.Handler;
using Xamarin.Forms.Xaml;

namespace GarsaLix.Views.Handler
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HandlerGrowerMenuPage : BasePage
    {
        public HandlerGrowerMenuPage(HandlerGrowerMenuViewModel vm)
        {
            InitializeComponent();
            BindingContext = vm;
        }
    }
}
