/*
 * Maps route names to page types so the app can open pages by name through Shell navigation, and
 * handles a menu item by going back to the login page. The constructor builds the shell from its
 * XAML and then registers the routes. Any later GoToAsync call with one of these names opens the
 * matching page.
 */
using System;
using Xamarin.Forms;
using GarsaLix.Views;
using GarsaLix.Views.Handler;
using GarsaLix.Views.Huller;
using GarsaLix.Views.Handler.Shipment;
using GarsaLix.Views.Handler.USDA;
using GarsaLix.Views.Handler.Contract;
using GarsaLix.Views.Handler.Report;

namespace GarsaLix
{
    public partial class AppShell : Xamarin.Forms.Shell
    {
        public AppShell()
        {
            InitializeComponent();

            // Routes registered here are not part of the shell's own item hierarchy. A relative
            // GoToAsync with one of these names pushes a new page onto the current navigation
            // stack.
            Routing.RegisterRoute("LoadingPage", typeof(LoadingPage));
            // The "Huller/" and "Handler/" prefixes are part of the route name, so callers must
            // pass the full string, prefix included.
            Routing.RegisterRoute("Huller/LoadsPage", typeof(LoadsPage));
            Routing.RegisterRoute("Huller/RunsPage", typeof(RunsPage));
            Routing.RegisterRoute("GrowerFieldDeliveryAssignmentPage",typeof(GrowerFieldDeliveryAssignmentPage));
            Routing.RegisterRoute("Huller/GrowerMenuPage",typeof(GrowerMenuPage));
            Routing.RegisterRoute("Huller/ReportsPage",typeof(ReportsPage));
            Routing.RegisterRoute("Huller/MediaPage",typeof(MediaPage));
            Routing.RegisterRoute("PDFViewer",typeof(PDFViewer));
            Routing.RegisterRoute("SettingsPage",typeof(SettingsPage));
            Routing.RegisterRoute("NotificationsPage",typeof(NotificationsPage));

            Routing.RegisterRoute("Handler/HandlerMenuPage", typeof(HandlerMenuPage));
            Routing.RegisterRoute("Handler/PriceSheetPage", typeof(PriceSheetPage));
            Routing.RegisterRoute("Handler/HandlerGrowerMenuPage", typeof(HandlerGrowerMenuPage));

            Routing.RegisterRoute("Handler/USDATabletPage", typeof(USDATabletPage));
            Routing.RegisterRoute("Handler/BinsPage", typeof(BinsPage));

            Routing.RegisterRoute("Handler/ShipmentPage", typeof(ShipmentPage));
            Routing.RegisterRoute("Handler/ManifestPage", typeof(ManifestPage));

            Routing.RegisterRoute("Handler/ContractPage", typeof(ContractPage));
            Routing.RegisterRoute("Handler/PoolProductPage", typeof(PoolProductPage));
            Routing.RegisterRoute("Handler/ProductPaymentPage", typeof(ProductPaymentPage));
            Routing.RegisterRoute("Handler/PaymentSchedulePage", typeof(PaymentSchedulePage));

            Routing.RegisterRoute("Handler/ReportPage", typeof(ReportPage));
            Routing.RegisterRoute("Handler/DeliveryReportPage", typeof(DeliveryReportPage));

        }

        /// <summary>
        /// The handler is async void because event handlers return void. The "//" prefix makes the
        /// route absolute, so it resolves against the shell items declared in XAML and replaces the
        /// navigation stack instead of pushing onto it.
        /// </summary>
        async void OnMenuItemClicked(object sender, EventArgs e)
        {
            await Shell.Current.GoToAsync("//LoginPage");
        }
    }
}
