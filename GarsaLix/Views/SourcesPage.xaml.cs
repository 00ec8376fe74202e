/*
 * Page code-behind that only builds its XAML content and sets no binding context itself.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GarsaLix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SourcesPage : ContentPage
    {
        public SourcesPage()
        {
            InitializeComponent();
        }
    }
}
