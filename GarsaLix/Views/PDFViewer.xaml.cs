/*
 * Shows PDF bytes in a Xamarin.Forms viewer under the given title and offers a print command that
 * passes the same bytes to a platform print service, with an alert if printing throws.
 */
using System;
using System.Windows.Input;
using GarsaLix.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Command = Xamarin.Forms.Command;

namespace GarsaLix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PDFViewer : ContentPage
    {
        public PDFViewer(byte[] bytes, string title)
        {
            InitializeComponent();

            BindingContext = this;

            pdfViewer.Source = bytes;

            Title = title;

            _bytes = bytes;
        }

        /// <summary>
        /// object.Equals compares arrays by reference, so only a different array instance raises a
        /// change notification.
        /// </summary>
        private byte[] _bytes { get => ls; set { if (object.Equals(_bytes, value)) { return; } ls = value; OnPropertyChanged(); } }

        byte[] ls;

        /// <summary>
        /// Each read of this property builds a new Command.
        /// </summary>
        public ICommand PrintCommand => new Command(async () =>
        {
            try
            {
                DependencyService.Get<IPrint>().PrintPDF(_bytes);
            }
            catch (Exception)
            {
                await Application.Current.MainPage?.DisplayAlert("Error",
                    "An error has occurred",
                    "OK");
            }
        });
    }
}
