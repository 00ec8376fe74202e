/*
 * Keeps a typed reference to the page's binding context when it is a BaseViewModel, and tells that
 * view model it has loaded each time the context changes.
 */
using GarsaLix.Services;
using GarsaLix.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GarsaLix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BasePage : ContentPage
    {
        BaseViewModel _vm;

        BaseViewModel vm 
        {
            get => _vm; 
            set 
            { 
                // Reassigning the same instance raises no property change.
                if (Equals(_vm, value))
                {
                    return;
                }

                _vm = value;
                OnPropertyChanged(nameof(vm));
            } 
        }

        public BasePage()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Any other context type gives null here, which clears the reference.
            vm = BindingContext as BaseViewModel;
            // The view model is notified even when the same instance is set again, because only
            // the property change above is skipped.
            vm?.NotifyLoaded();
        }
    }
}
