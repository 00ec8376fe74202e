/*
 * Shell navigation passes a grower ID in the "growerID" query parameter; the page unescapes and
 * stores it, then binds a new MediaViewModel built from that ID each time the page appears.
 */
using GarsaLix.ViewModels.Huller;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GarsaLix.Views.Huller
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [QueryProperty(nameof(GrowerID), "growerID")]
    public partial class MediaPage : BasePage
    {
        private string _growerID;

        public string GrowerID
        {
            set
            {
                // Compares the raw incoming value with the stored, already unescaped value.
                if (_growerID == value?.ToString()) return;

                _growerID = Uri.UnescapeDataString(value);
                OnPropertyChanged(nameof(GrowerID));
            }

            get
            {
                return _growerID;
            }
        }

        public MediaPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Convert.ToInt32 gives 0 for a null ID and throws on non-numeric text.
            this.BindingContext = new MediaViewModel(Convert.ToInt32(GrowerID));
        }
    }
}
