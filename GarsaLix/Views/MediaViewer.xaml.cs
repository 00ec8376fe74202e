/*
 * Displays a media viewer page whose compiled XAML layout is bound to the view model supplied by
 * its creator.
 */
using GarsaLix.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GarsaLix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MediaViewer : ContentPage
    {
        public MediaViewer(MediaViewerViewModel vm)
        {
            InitializeComponent();
            // XAML bindings that set no source of their own read their values from vm.
            BindingContext = vm;
        }
    }
}
