/*
 * Displays media details by loading the compiled XAML layout, then binding it to the view model
 * supplied by the caller.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using GarsaLix.ViewModels.Huller;

namespace GarsaLix.Views.Huller
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MediaDetailsPage : BasePage
    {
        public MediaDetailsPage(MediaDetailsViewModel vm)
        {
            InitializeComponent();
            this.BindingContext = vm;
        }
    }
}
