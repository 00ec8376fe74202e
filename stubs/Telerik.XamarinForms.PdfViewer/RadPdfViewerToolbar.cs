// Stand-in for Telerik's RadPdfViewerToolbar and its toolbar items (paid, not served): a plain
// horizontal row of views tied to its PdfViewer; the items draw nothing and do nothing.
using Xamarin.Forms;

namespace Telerik.XamarinForms.PdfViewer
{
    public class RadPdfViewerToolbar : StackLayout
    {
        public static readonly BindableProperty PdfViewerProperty =
            BindableProperty.Create(nameof(PdfViewer), typeof(RadPdfViewer), typeof(RadPdfViewerToolbar), null);

        public RadPdfViewerToolbar()
        {
            Orientation = StackOrientation.Horizontal;
        }

        public RadPdfViewer PdfViewer
        {
            get => (RadPdfViewer)GetValue(PdfViewerProperty);
            set => SetValue(PdfViewerProperty, value);
        }
    }

    public class SearchToolbarItem : View { }

    public class ZoomInToolbarItem : View { }

    public class ZoomOutToolbarItem : View { }

    public class NavigateToNextPageToolbarItem : View { }

    public class NavigateToPreviousPageToolbarItem : View { }

    public class NavigateToPageToolbarItem : View { }

    public class FitToWidthToolbarItem : View { }
}
