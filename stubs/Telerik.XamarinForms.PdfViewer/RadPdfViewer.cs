// Stand-in for Telerik's RadPdfViewer (paid, not served): a plain Xamarin.Forms view that holds the
// document bytes given as its Source and shows their size, e.g. "PDF document, 12,345 bytes".
using System.Globalization;
using Xamarin.Forms;

namespace Telerik.XamarinForms.PdfViewer
{
    public class RadPdfViewer : ContentView
    {
        private byte[] _source;

        public byte[] Source
        {
            get => _source;
            set
            {
                _source = value;
                Content = value == null
                    ? null
                    : new Label { Text = string.Format(CultureInfo.CurrentCulture, "PDF document, {0:N0} bytes", value.Length) };
            }
        }
    }
}
