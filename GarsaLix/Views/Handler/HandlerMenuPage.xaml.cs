/*
 * Code-behind that loads the handler menu's compiled XAML layout and binds it to a fresh view
 * model.
 */
using GarsaLix.ViewModels.Handler;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GarsaLix.Views.Handler
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HandlerMenuPage : BasePage
    {
        public HandlerMenuPage()
        {
            InitializeComponent();
            // Each page instance gets its own view model, assigned once the XAML elements exist.
            BindingContext = new HandlerMenuViewModel();
        }      
    }
}
