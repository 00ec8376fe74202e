/*
 * Drives the app as the seed user through each handler screen, starting from Home: the maintenance
 * alert, the price sheet, a grower list and menu, contracts with their pool products and payment
 * schedules, USDA certificates, shipment manifests and reports. Each test opens its own Session,
 * calls LogIn, then passes Do a run of tap, pick, wait and back steps and checks the screen text
 * Do returns. Some tests first edit s.Server.State.Data, so the app meets a disabled feature, a
 * missing certificate or a grower with no name. OpenGrower is shared with HandlerRuleTests and
 * begins at Home.
 */
using System.Linq;
using System.Text.RegularExpressions;
using GarsaLix.ViewModels;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace GarsaLix.Tests
{
    /// <summary>The handler jobs, each driven from Home as the seed user.</summary>
    public class HandlerJobTests
    {
        /// <summary>From Home: opens Orchard Valley Processors' grower Alvarez Farms, then its menu entry.</summary>
        internal static string OpenGrower(Session s, string menu, string loaded)
        {
            // Total 89,600 lbs is the sum of the three grower rows checked in the growers test:
            // 41,200 + 39,700 + 8,700. The Nonpareil 68.69 wait marks the grower menu with its
            // charts.
            s.Do("tap Orchard Valley", "wait View Growers (2 )", "tap View Growers", "wait Total | 89,600 lbs",
                "tap Alvarez Farms", "wait Nonpareil 68.69");
            // Only the screen after the last step is returned, so callers assert on the page
            // opened from the menu.
            return s.Do("tap " + menu, "wait " + loaded);
        }

        [Fact]
        public void HandlerAlertsUnderMaintenanceElseOpensMenuOrGrowers()
        {
            using var s = new Session();
            s.LogIn();
            // Tapping Central Nut Company gives the maintenance alert instead of a page.
            var screen = s.Do("tap Central Nut Company", "wait Server Maintenance");
            Assert.Contains("Central Nut Company's Portal is down for maintenance", screen);

            s.Do("tap OK", "tap Orchard Valley", "wait View Growers (2 )", "wait View Price Sheet", "back");
            // Orchard Valley opened a menu with View Growers and View Price Sheet, but Westside
            // goes straight to its grower list, whose single row of 27,800 equals the total.
            screen = s.Do("tap Westside", "wait Total | 27,800 lbs");
            Assert.Contains("Alvarez Farms | West Block | 27,800", screen);
        }

        [Fact]
        public void PriceSheetShowsThePickedVarietysPrices()
        {
            using var s = new Session();
            s.LogIn();
            var screen = s.Do("tap Orchard Valley", "wait View Growers (2 )", "tap View Price Sheet", "wait 23/25 | $2.65");
            // 0? accepts the day with or without a leading zero, so either short date pattern
            // passes.
            Assert.Matches(new Regex(@"Effective Date \| 10/0?1/2024"), screen);
            Assert.Matches(new Regex(@"Published Date \| 10/0?1/2024"), screen);
            Assert.Contains("Prices are per pound, meat basis", screen);
            Assert.Contains("Variety: Nonpareil", screen);

            // Once California Type is picked, its Select grade has no price and reads N/A, and the
            // 23/25 row from Nonpareil is gone, so the grid holds one variety's rows at a time.
            screen = s.Do("pick Variety California Type", "wait Standard | $2.05");
            Assert.Contains("Select | N/A", screen);
            Assert.DoesNotContain("23/25", screen);
        }

        [Fact]
        public void GrowersAndGrowerMenuWithUsdaWeightShares()
        {
            using var s = new Session();
            s.LogIn();
            var screen = s.Do("tap Orchard Valley", "wait View Growers (2 )", "tap View Growers", "wait Total | 89,600 lbs");
            Assert.Contains("North Block | 41,200", screen);
            Assert.Contains("River Block | 39,700", screen);
            Assert.Contains("Brook Ranch | East 40 | 8,700", screen);

            screen = s.Do("tap Alvarez Farms", "wait Shelled 33.23");
            Assert.Contains("Alvarez Farms - Overview 2024", screen);
            foreach (var entry in new[] { "Contracts", "USDAs", "Shipments", "Reports", "Nonpareil 68.69", "Monterey 31.31", "Inshell 66.77" })
                Assert.Contains(entry, screen);

            // A grower without a name still opens the pages of its menu.
            s.Server.State.Data.Handlers[0].Growers.Single(g => g.ID == 202).Name = null;
            // With the name cleared, the grower row is tapped by its field East 40, and the wait
            // is on Overview 2024 alone, since no name comes before it in the title.
            screen = s.Do("back", "wait Total | 89,600 lbs", "tap East 40", "wait Overview 2024", "tap Contracts", "wait C-2024-511");
        }

        [Fact]
        public void ContractTermsOpenPoolProductsPaymentsOrSchedule()
        {
            using var s = new Session();
            // Contract 7002 is C-2024-502, whose Inshell pool product is opened below; the wait on
            // Butte & Padre - Inshell shows the ampersand came back whole.
            var inshell = s.Server.State.Data.Handlers[0].Contracts.Single(t => t.ID == 7002).PoolProducts.Single(p => p.ProductType == "Inshell");
            inshell.Variety = "Butte & Padre"; // a variety that a query string must escape
            s.LogIn();
            // Westside has pool products disabled, so this first visit ends at the alert; the back
            // steps then return to Welcome, where OpenGrower expects to start.
            var screen = s.Do("tap Westside", "wait West Block", "tap Alvarez Farms", "wait Nonpareil 100", "tap Contracts", "wait W-2024-601",
                "tap Pool Products", "wait Disabled");
            Assert.Contains("Your handler has disabled the feature", screen);
            s.Do("tap OK", "back", "wait Nonpareil 100", "back", "wait West Block", "back", "wait Welcome");
            screen = OpenGrower(s, "Contracts", "C-2024-503");
            // The . before each price stands for the currency symbol, which varies with culture.
            // C-2024-501 has a price and a Payment Schedule link, while C-2024-502 shows N/A for
            // price and date and links to Pool Products instead.
            Assert.Matches(new Regex(@"C-2024-501 \| Nonpareil \| Shelled \| .2\.60/lb \| 21,500 lbs / 20,000 lbs \| 12/31/2024 \| Payment Schedule"), screen);
            Assert.Contains("C-2024-502 | N/A | N/A | N/A | 19,950 lbs / 19,950 lbs | N/A | N/A | Pool Products", screen);

            // The 3,200 wait lets the pool product rows load before Inshell is tapped.
            screen = s.Do("tap Pool Products", "wait C-2024-502 - Seasonal Pool", "wait 3,200", "tap Inshell", "wait Butte & Padre - Inshell");
            // Rows of the screen text end in \n, so Advance and Progress must sit on consecutive
            // lines.
            Assert.Matches(new Regex(@"Advance \| .1\.25\nProgress \| .0\.70\n"), screen);

            screen = s.Do("back", "wait Seasonal Pool", "back", "wait C-2024-503", "tap Payment Schedule", "wait C-2024-501 - Payment Schedule");
            // The two payments split the contract 50% + 50%; only Final carries a nonzero 2.50% in
            // the last column.
            Assert.Contains("On Delivery | 11/15/2024 | 50.00% | 0.00%", screen);
            Assert.Contains("Final | 02/15/2025 | 50.00% | 2.50%", screen);
        }

        [Fact]
        public void UsdaCertificatesWithFootnoteScanAndBins()
        {
            using var s = new Session();
            s.LogIn();
            var screen = OpenGrower(s, "USDAs", "USDA-24-8003");
            // Only inshell certificate 8001 has a * after its last percent, matching the Excluding
            // Shell footnote; shelled 8002 has none.
            Assert.Contains("USDA-24-8001 | North Block | Nonpareil | Inshell | 09/05/2024 | 11,100 | 7,770 | 23.50 | 1.000% | 0.500%* |", screen);
            Assert.Contains("USDA-24-8002 | North Block | Nonpareil | Shelled | 09/06/2024 | 10,400 | 10,036 | 24.00 | 1.500% | 0.500% |", screen);
            Assert.Contains("*Excluding Shell", screen);

            // View #2 opens the scan of USDA-24-8001 in the media viewer.
            screen = s.Do("tap View #2", "wait USDA # USDA-24-8001");
            Assert.Contains("(image)", screen);

            s.Do("back", "wait USDA-24-8003");
            s.Server.State.Data.Handlers[0].USDACertificates.RemoveAll(u => u.ID == 8002); // its scan request finds nothing
            // View #4 is the scan of USDA-24-8002; the app answers the failed lookup with a
            // generic error alert, and OK closes it so the list can still be used.
            s.Do("tap View #4", "wait An error has occurred", "tap OK");
            screen = s.Do("tap View #5", "wait USDA # USDA-24-8003 Bins", "wait B-2001");
            // The bin row reads 10,050 - 250 = 9,800 for bin B-2001 of manifest M-24-0003.
            Assert.Contains("M-24-0003 | B-2001 | 10,050 | 250 | 9,800", screen);
        }

        [Fact]
        public void ManifestsNewestShipmentFirstWithDetailsAndScans()
        {
            using var s = new Session();
            s.LogIn();
            var screen = OpenGrower(s, "Shipments", "M-24-0002");
            int newest = screen.IndexOf("M-24-0003 | River Block"), first = screen.IndexOf("M-24-0001 |"), second = screen.IndexOf("M-24-0002 |");
            // M-24-0003 must come first, with M-24-0001 before M-24-0002 after it; the screen text
            // serves as the failure message.
            Assert.True(newest >= 0 && newest < first && first < second, screen);

            screen = s.Do("tap Details", "wait Shipment Details - 9002");
            Assert.Contains("Truck | 7XYZ789", screen);
            Assert.Contains("Front Trailer | N/A", screen);
            Assert.Contains("Rear Trailer | N/A", screen);

            screen = s.Do("back", "wait M-24-0002", "tap View #2", "wait Manifest # M-24-0001");
            // The manifest has two images, so ReadTwice returns four byte arrays: [0] and [1] for
            // the first image, [2] and [3] for the second. Equal reads of the second image show
            // its stream gives the same bytes again.
            Assert.Equal(2, Regex.Matches(screen, @"\(image\)").Count);
            var reads = HullerJobTests.ReadTwice((MediaViewerViewModel)FormsPlatform.CurrentPage.BindingContext);
            Assert.Equal(4, reads.Count);
            Assert.NotEmpty(reads[2]);
            Assert.Equal(reads[2], reads[3]);
        }

        [Fact]
        public void HandlerReportsDisabledDeliveryListAndStandardPdf()
        {
            using var s = new Session();
            s.LogIn();
            OpenGrower(s, "Reports", "Shipment Summary");
            // Orchard Valley's Shipment Summary is blocked, unlike its Delivery Reports and
            // Contract Summary below.
            var screen = s.Do("tap Shipment Summary", "wait Disabled");
            Assert.Contains("Your handler has disabled the feature", screen);

            screen = s.Do("tap OK", "tap Delivery Reports", "wait Shipment VH-24-9002");
            Assert.Contains("Delivery Report - Shipment VH-24-9001 (09/06/2024)", screen);
            // A delivery report opens in the PDF viewer. Its heading carries the shipment and that
            // shipment's date.
            screen = s.Do("tap VH-24-9002", "wait PDF document");
            Assert.Contains("== Delivery Report - Shipment VH-24-9002 (09/30/2024) ==", screen);

            // Two backs leave the viewer and the delivery list and return to the reports menu,
            // marked by USDA Summary.
            screen = s.Do("back", "wait VH-24-9001", "back", "wait USDA Summary", "tap Contract Summary", "wait PDF document");
            Assert.Contains("== Contract Summary ==", screen);
        }
    }
}
