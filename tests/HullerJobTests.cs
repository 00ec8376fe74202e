/*
 * Drives the huller side of the app from Home: the choice of crop year, a huller's growers, a
 * grower's menu with counts and variety charts, loads with scans and media requests, runs and
 * their PDF reports, media, the report list and recent activity. Each test signs in through a
 * Session, sometimes after editing the server's data, and checks the text Do returns. OnScreen,
 * ReadTwice and PdfText look past that text into the live Forms page, for the picker, the image
 * bytes and the PDF bytes. HandlerJobTests also uses ReadTwice.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using GarsaLix.ViewModels;
using Telerik.XamarinForms.PdfViewer;
using UglyToad.PdfPig;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace GarsaLix.Tests
{
    /// <summary>Home, a huller's growers, a grower's menu, loads, runs, media, reports and recent activity.</summary>
    public class HullerJobTests
    {
        /// <summary>The first element of type T on the page on screen (read while the app is idle).</summary>
        static T OnScreen<T>(Element element = null) where T : Element
        {
            // Searches depth first through logical children, starting from the current page, and
            // returns the first element of type T in that order, or null when there is none.
            element ??= FormsPlatform.CurrentPage;
            if (element is T found)
                return found;
            return ((IElementController)element).LogicalChildren.Select(OnScreen<T>).FirstOrDefault(e => e != null);
        }

        /// <summary>Every image the viewer on screen shows, each read twice, as a re-layout reads it again.</summary>
        internal static List<byte[]> ReadTwice(MediaViewerViewModel viewer)
        {
            // The cast throws for any source that isn't a StreamImageSource. Each call opens the
            // stream anew and blocks until it arrives.
            static byte[] Read(ImageSource source)
            {
                using var copy = new MemoryStream();
                ((StreamImageSource)source).Stream(CancellationToken.None).Result.CopyTo(copy);
                return copy.ToArray();
            }
            // A viewer with a single image has null Images, so Image is wrapped in a one-element
            // array. For two images the list is first, first, second, second.
            return (viewer.Images ?? new[] { viewer.Image }).SelectMany(image => new[] { Read(image), Read(image) }).ToList();
        }

        /// <summary>
        /// Taps Valley on Home, then the grower on the huller's list, and stops at the grower menu,
        /// recognized by its Reports ( tile.
        /// </summary>
        static string ToGrower(Session s, string grower = "Alvarez Farms") =>
            s.Do("tap Valley", "wait Total", $"tap {grower}", "wait Reports (");

        [Fact]
        public void HomeOffersTheYearsNewestFirstAtTheProductionYearAndFiltersBothLists()
        {
            using var s = new Session();
            var home = s.LogIn();
            // Years come newest first, and 2024, the production year, is selected.
            Assert.Equal(new[] { "2024", "2023" }, OnScreen<Picker>().Items);
            Assert.Contains("Crop Year: 2024", home);
            Assert.Contains("Sierra Hulling", home);
            Assert.Contains("Central Nut Company", home);

            var year2023 = s.Do("pick Crop Year 2023");
            // Sierra Hulling and Central Nut Company have no 2023 crop year, so both lists drop
            // them, while Valley Hulling Co. and Westside stay.
            Assert.Contains("== Home - 2023 ==", year2023);
            Assert.DoesNotContain("Sierra Hulling", year2023);
            Assert.DoesNotContain("Central Nut Company", year2023);
            Assert.Contains("Valley Hulling Co.", year2023);
            Assert.Contains("Westside Almond Handlers", year2023);
        }

        [Fact]
        public void CropYearsJoinHullerAndHandlerYearsAndFallBackToTheNewestWithoutTheProductionYear()
        {
            using var s = new Session();
            var data = s.Server.State.Data;
            // Every huller and handler is cut to 2023, then Handlers[2] to 2021 and 2022. The
            // picker joins these years into 2023, 2022, 2021, and since 2024 is absent the newest
            // year, 2023, is chosen.
            data.Hullers.ForEach(h => h.CropYears = new List<int> { 2023 });
            data.Handlers.ForEach(h => h.CropYears = new List<int> { 2023 });
            data.Handlers[2].CropYears = new List<int> { 2021, 2022 };
            var home = s.LogIn();
            Assert.Equal(new[] { "2023", "2022", "2021" }, OnScreen<Picker>().Items);
            Assert.Contains("Crop Year: 2023", home);

            var year2022 = s.Do("pick Crop Year 2022");
            // Only Handlers[2], Westside, has 2022, so Valley Hulling Co. and Orchard Valley
            // Processors drop out.
            Assert.DoesNotContain("Valley Hulling Co.", year2022);
            Assert.DoesNotContain("Orchard Valley Processors", year2022);
            Assert.Contains("Westside Almond Handlers", year2022);
        }

        [Fact]
        public void HullerDownAlertsMaintenanceElseShowsGrowersFieldsAndTotal()
        {
            using var s = new Session();
            s.LogIn();
            var down = s.Do("tap Sierra", "wait Server Maintenance");
            Assert.Contains("Sierra Hulling's Portal is down for maintenance", down);

            var growers = s.Do("tap OK", "tap Valley", "wait Total");
            Assert.Contains("North Block | 80,800", growers);
            Assert.Contains("River Block | 76,200", growers);
            Assert.Contains("Brook Ranch | East 40 | 34,400", growers);
            // 191,400 = 80,800 + 76,200 + 34,400, the three grower rows above.
            Assert.Contains("Total | 191,400 lbs", growers);
        }

        [Fact]
        public void GrowerMenuShowsCountsAndVarietySharesOfEachTotal()
        {
            using var s = new Session();
            s.LogIn();
            var menu = ToGrower(s);
            // Delivery shares: 80,800 / 157,000 gives 51.46% Nonpareil, leaving 48.54% Monterey.
            foreach (var tile in new[] { "Loads (4)", "Runs (2)", "Media (2)", "Reports (15 )" })
                Assert.Contains(tile, menu);
            // Delivery weight 80,800 / 76,200 lbs; meat weight 21,500 / 19,950 lbs.
            Assert.Matches(@"Variety By Delivery Weight[\s\S]*Nonpareil 51[.,]46[\s\S]*Monterey 48[.,]54[\s\S]*Variety By Meat Weight", menu);
            // Meat shares: 21,500 / 41,450 gives 51.87%, leaving 48.13%; [.,] lets either decimal
            // separator match.
            Assert.Matches(@"Variety By Meat Weight[\s\S]*Nonpareil 51[.,]87[\s\S]*Monterey 48[.,]13", menu);
        }

        [Fact]
        public void ChartsAreHiddenWhenTheGrowerHasNoLoadWeightEvenWithRuns()
        {
            using var s = new Session();
            // Grower 102 is Brook Ranch. Its loads are removed but its one run stays, and the test
            // expects no chart and no Butte/Padre label.
            s.Server.State.Data.Hullers[0].Loads.RemoveAll(l => l.GrowerID == 102);
            s.LogIn();
            var menu = ToGrower(s, "Brook Ranch");
            Assert.Contains("Loads (0)", menu);
            Assert.Contains("Runs (1)", menu);
            Assert.DoesNotContain("Butte/Padre", menu);
            Assert.DoesNotContain("Variety By Delivery Weight", menu);
            Assert.DoesNotContain("Variety By Meat Weight", menu);
        }

        [Fact]
        public void LoadsScanOpensTheImageOrRequestsMediaOnce()
        {
            using var s = new Session();
            s.LogIn();
            ToGrower(s);
            var loads = s.Do("tap Loads", "wait FT-24-1001");
            // The last column reads Scan for a load with media, Request for one that can be asked
            // for, and Requested once it has been asked for.
            Assert.Contains("FT-24-1001 | North Block | Nonpareil | 08/19/2024 | 1001 | 62,400 | 21,300 | 41,100 | Scan", loads);
            Assert.Contains("| 39,700 | Request\n", loads);
            Assert.Contains("| 37,300 | Requested\n", loads);

            Assert.Contains("(image)", s.Do("tap Scan", "wait Load # FT-24-1001"));
            // There is one image, so reads [0] and [1] are two reads of the same image and must
            // match.
            var reads = ReadTwice((MediaViewerViewModel)FormsPlatform.CurrentPage.BindingContext);
            Assert.NotEmpty(reads[0]);
            Assert.Equal(reads[0], reads[1]);

            s.Do("back", "wait FT-24-1002", "tap Request", "wait Media Request Sucessful", "tap OK");
            var request = Assert.Single(s.Server.State.MediaRequests);
            // The request is stored with ticket 1002, huller 1, crop year 2024 and user 1.
            Assert.Equal((1002, 1, 2024, 1), (request.FieldTicketID, request.HullerID, request.CropYear, request.UserID));

            s.Do("tap Requested", "wait Media for this load has already been requested", "tap OK");
            // The grid keeps the old row: a second request is refused by the server and says so.
            s.Do("tap Request", "wait Media Request Failed");
            Assert.Single(s.Server.State.MediaRequests);
        }

        [Fact]
        public void PriorYearRunsShowPlainTurnoutAndItsLoadsWithoutMediaAreNotAvailable()
        {
            using var s = new Session();
            s.LogIn();
            // In 2023 the runs grid heads its column Turnout instead of Clean Turnout, and loads
            // without media show N/A.
            s.Do("pick Crop Year 2023");
            ToGrower(s);
            var runs = s.Do("tap Runs", "wait 2901");
            Assert.Contains("| Meat Wt (lbs) | Turnout | Report", runs);

            var loads = s.Do("back", "wait Loads (2)", "tap Loads", "wait FT-23-0901");
            Assert.Contains("FT-23-0901 | North Block | Nonpareil | 08/24/2023 | 901 | 61,000 | 21,200 | 39,800 | N/A", loads);
            s.Do("tap N/A", "wait This load is from a prior year and has no media");
            // Tapping N/A only explains; no media request reaches the server.
            Assert.Empty(s.Server.State.MediaRequests);
        }

        [Fact]
        public void RunsShowCleanTurnoutAndViewOpensTheRunReport()
        {
            using var s = new Session();
            s.LogIn();
            ToGrower(s);
            var runs = s.Do("tap Runs", "wait 3001");
            Assert.Contains("| Meat Wt (lbs) | Clean Turnout | Report", runs);
            // 26.61% = 21,500 meat / 80,800 delivery weight, and ' ?%' allows a space before the
            // percent sign.
            Assert.Matches(@"3001 \| North Block \| Nonpareil \| 09/03/2024 \| 18 \| 80,800 \| 21,500 \| 26[.,]61 ?% \| View", runs);

            s.Do("tap View", "wait PDF document");
            Assert.StartsWith("Run Report - Run 3001", PdfText());
        }

        static string PdfText()
        {
            // Opens the bytes held by the first RadPdfViewer on screen and joins the words of page
            // 1 with single spaces.
            using var pdf = PdfDocument.Open(OnScreen<RadPdfViewer>().Source);
            return string.Join(" ", pdf.GetPage(1).GetWords().Select(w => w.Text));
        }

        [Fact]
        public void MediaListsThumbnailsAndOpensTheDetailsWithTheImage()
        {
            using var s = new Session();
            s.LogIn();
            ToGrower(s);
            var media = s.Do("tap Media", "wait Stockpile Photo");
            Assert.Contains("(image) | North Block | Nonpareil | Sample Photo", media);
            Assert.Contains("(image) | River Block | Monterey | Stockpile Photo", media);

            var details = s.Do("tap Stockpile Photo", "wait Pad B");
            Assert.Contains("Item | Stockpile Photo", details);
            Assert.Contains("Details | Stockpile 7 tarped", details);
            Assert.Contains("(image)", details);
        }

        [Fact]
        public void EveryReportInTheListOpensItsOwnPdf()
        {
            using var s = new Session();
            s.LogIn();
            ToGrower(s);
            s.Do("tap Reports", "wait Commitment by Handler");
            var reports = s.Server.State.Data.Hullers[0].Reports;
            // The loop runs over the server's own report list, so each report in the data gets
            // opened. The back step returns to the list before the next tap.
            foreach (var report in reports)
            {
                var viewer = s.Do($"tap {report.GrowerReportDescription}", "wait PDF document");
                Assert.StartsWith($"== {report.GrowerReportDescription} ==", viewer);
                // The PDF text starts with the report description, followed by the huller's name.
                Assert.StartsWith(report.GrowerReportDescription + " Valley Hulling Co.", PdfText());
                s.Do("back", "wait Commitment by Handler");
            }
        }

        [Fact]
        public void RecentActivityShowsLogosAndOpensLoadsOrRuns()
        {
            using var s = new Session();
            s.LogIn();
            var activity = s.Do("tap Recent Activity", "wait Media Available");
            // The logo appears as its file name in parentheses, and the title and the text follow
            // on their own lines.
            Assert.Contains("(huller_valley.png)\nRun Weighed\nRun 3002 (Monterey): 19,950 lbs meat", activity);

            // Tapping Media Available leaves Recent Activities on screen.
            Assert.Contains("== Recent Activities ==", s.Do("tap Media Available"));
            Assert.Contains("Clean Turnout", s.Do("tap Run 3002", "wait Alvarez Farms - Runs 2024", "wait 3002"));
            // A run entry opens its grower's runs, and a load entry opens Brook Ranch's loads,
            // each for the year of the entry.
            var loads = s.Do("back", "wait Run Weighed", "tap Load FT-24-1005", "wait Brook Ranch - Loads 2024", "wait FT-24-1005");
            Assert.Contains("FT-24-1005 | East 40 | Butte/Padre", loads);
        }
    }
}
