// Stand-in for the maker's servers: the MIVETIX API's Huller area (Run, GrowerFieldAssignment,
// GrowerMenu, HullerInformation, Load, Media, RecentActivity, Report) and the Handler area
// (HandlerInformation), answered from the seed for the auth token's user.
using MIVETIX.Api;
using MIVETIX.Api.Handler;
using MIVETIX.Api.Huller;
using MIVETIX.DataModels.Read;
using MIVETIX.DataModels.Read.Handler;

namespace GarsaLix.Server
{
    public partial class ApiModules : IRunModule, IGrowerFieldAssignmentModule, IGrowerMenuModule, IHullerInformationModule,
        ILoadModule, IMediaModule, IRecentActivityModule, IReportModule, IHandlerInformationModule
    {
        /// <summary>The context's huller, when it is one of the user's.</summary>
        SeedHuller Huller(ApiRequestContext context) =>
            Data.Hullers.FirstOrDefault(h => h.HullerID == context?.HullerID && user.HullerGrowers.Any(l => l.HullerID == h.HullerID))
            ?? throw new ApiError(404, "Huller not found");

        bool IsMine(SeedHuller huller, int growerID) => user.HullerGrowers.Any(l => l.HullerID == huller.HullerID && l.GrowerID == growerID);

        bool IsPriorYear(int cropYear) => cropYear != Data.ProductionCropYear;

        IEnumerable<HullerInformation> HullerRows(int? cropYear) =>
            Data.Hullers.Where(h => user.HullerGrowers.Any(l => l.HullerID == h.HullerID))
                .SelectMany(h => h.CropYears.Where(y => cropYear == null || y == cropYear)
                    .Select(y => new HullerInformation { HullerID = h.HullerID, HullerName = h.HullerName, SmallLogoPath = h.SmallLogoPath, CropYear = y }))
                .ToList();

        /// <summary>The grower's loads in the context's crop year, from the current or the prior-year store.</summary>
        List<SeedLoad> Loads(ApiRequestContext context, int growerID, bool isPriorYear)
        {
            var huller = Huller(context);
            return huller.Loads.Where(l => IsMine(huller, growerID) && l.GrowerID == growerID && l.CropYear == context.CropYear && IsPriorYear(l.CropYear) == isPriorYear).ToList();
        }

        List<SeedRun> Runs(ApiRequestContext context, int growerID)
        {
            var huller = Huller(context);
            return huller.Runs.Where(r => IsMine(huller, growerID) && r.GrowerID == growerID && r.CropYear == context.CropYear).ToList();
        }

        /// <summary>Media other than the loads' scans.</summary>
        List<SeedMedia> OtherMedia(ApiRequestContext context, int growerID, bool isPriorYear)
        {
            var huller = Huller(context);
            return huller.Media.Where(m => IsMine(huller, growerID) && m.GrowerID == growerID && m.CropYear == context.CropYear
                && IsPriorYear(m.CropYear) == isPriorYear && !huller.Loads.Any(l => l.MediaID == m.MediaID)).ToList();
        }

        #region Run

        public Task<IEnumerable<Run>> GetRuns(ApiRequestContext context, int growerID) => Task.FromResult<IEnumerable<Run>>(Runs(context, growerID));

        public Task<RunSetting> GetRunSetting(ApiRequestContext context) =>
            Task.FromResult(new RunSetting { TurnoutType = Huller(context).TurnoutTypes.GetValueOrDefault(context.CropYear ?? Data.ProductionCropYear, 1) });

        #endregion

        #region GrowerFieldAssignment

        /// <summary>The user's growers at the huller with their fields of the crop year and the net weight delivered from each.</summary>
        public Task<IEnumerable<GrowerFieldDeliveryAsignment>> GetGrowerFieldDeliveryAssignments(ApiRequestContext context)
        {
            var huller = Huller(context);
            return Task.FromResult<IEnumerable<GrowerFieldDeliveryAsignment>>(huller.Growers
                .Where(g => IsMine(huller, g.GrowerID) && g.Fields.Any(f => f.CropYear == context.CropYear))
                .Select(g => new GrowerFieldDeliveryAsignment
                {
                    GrowerID = g.GrowerID,
                    GrowerName = g.GrowerName,
                    FieldsWithWeights = g.Fields.Where(f => f.CropYear == context.CropYear)
                        .Select(f => new KeyValuePair<string, int>(f.Description, huller.Loads
                            .Where(l => l.GrowerID == g.GrowerID && l.CropYear == context.CropYear && l.FieldLocation == f.Description).Sum(l => l.NetWeight)))
                        .ToList()
                }).ToList());
        }

        #endregion

        #region GrowerMenu

        public Task<GrowerMenu> GetGrowerMenu(ApiRequestContext context, int growerID, bool isPriorYear)
        {
            var loads = Loads(context, growerID, isPriorYear);
            var runs = Runs(context, growerID);
            return Task.FromResult(new GrowerMenu
            {
                MenusWithCount = new List<KeyValuePair<string, int>>
                {
                    new KeyValuePair<string, int>("Loads", loads.Count),
                    new KeyValuePair<string, int>("Runs", runs.Count),
                    new KeyValuePair<string, int>("Media", OtherMedia(context, growerID, isPriorYear).Count),
                    new KeyValuePair<string, int>("Reports", Huller(context).Reports.Count)
                },
                VarietiesByLoadWeight = loads.GroupBy(l => l.VarietyDescription).ToDictionary(g => g.Key, g => g.Sum(l => l.NetWeight)),
                VarieitiesByMeatWeight = runs.GroupBy(r => r.VarietyDescription).ToDictionary(g => g.Key, g => g.Sum(r => r.BinMeatWeight))
            });
        }

        #endregion

        #region HullerInformation

        public Task<HullerInformation> GetHullerInformation(ApiRequestContext context)
        {
            var huller = Huller(context);
            return Task.FromResult(new HullerInformation { HullerID = huller.HullerID, HullerName = huller.HullerName, SmallLogoPath = huller.SmallLogoPath, CropYear = context.CropYear ?? Data.ProductionCropYear });
        }

        public Task<IEnumerable<HullerInformation>> GetHullersByGrower(ApiRequestContext context, HullerInformationFilter filter, int? userID = null) =>
            Task.FromResult(userID == null || userID == user.UserID ? HullerRows(filter?.CropYear) : new List<HullerInformation>());

        public Task<int> GetProductionCropYear(ApiRequestContext context) => Task.FromResult(Data.ProductionCropYear);

        #endregion

        #region Load

        public Task<IEnumerable<Load>> GetLoads(ApiRequestContext context, bool isPriorYear, int growerID) =>
            Task.FromResult<IEnumerable<Load>>(Loads(context, growerID, isPriorYear));

        /// <summary>Records a request for a load's scan; refused for a load with media, of a prior year or already requested.</summary>
        public Task<bool> InsertFieldTicketMediaRequest(ApiRequestContext context, int fieldTicketID)
        {
            var huller = Huller(context);
            var load = huller.Loads.FirstOrDefault(l => l.LoadID == fieldTicketID && l.CropYear == context.CropYear && IsMine(huller, l.GrowerID));
            if (load == null || load.MediaID.HasValue || load.IsPriorYear || load.IsMediaRequested)
                return Task.FromResult(false);
            load.IsMediaRequested = true;
            host.State.MediaRequests.Enqueue(new MediaRequest { UserID = user.UserID, HullerID = huller.HullerID, CropYear = load.CropYear, FieldTicketID = fieldTicketID });
            return Task.FromResult(true);
        }

        #endregion

        #region Media

        public Task<IEnumerable<OtherMedia>> GetMedias(ApiRequestContext context, bool isPriorYear, int growerID)
        {
            var media = OtherMedia(context, growerID, isPriorYear);
            media.ForEach(m => m.MediaThumb = Documents.Png(m.MediaID.GetHashCode(), 96, 72));
            return Task.FromResult<IEnumerable<OtherMedia>>(media);
        }

        public Task<byte[]> GetImage(ApiRequestContext context, bool isPriorYear, Guid mediaID)
        {
            var huller = Huller(context);
            var media = huller.Media.FirstOrDefault(m => m.MediaID == mediaID && m.CropYear == context.CropYear
                && IsPriorYear(m.CropYear) == isPriorYear && IsMine(huller, m.GrowerID)) ?? throw new ApiError(404, "Media not found");
            return Task.FromResult(Documents.Png(media.MediaID.GetHashCode(), 640, 480));
        }

        #endregion

        #region RecentActivity

        public Task<IEnumerable<RecentActivity>> GetRecentActivity(ApiRequestContext context) =>
            Task.FromResult<IEnumerable<RecentActivity>>(Data.Hullers.SelectMany(h => h.RecentActivities
                    .Where(a => IsMine(h, a.LocalGrowerID) && (context?.CropYear == null || a.CropYear == context.CropYear)))
                .OrderByDescending(a => a.ActivityDateTime).ToList());

        #endregion

        #region Report

        public Task<IEnumerable<Report>> GetReports(ApiRequestContext context) => Task.FromResult<IEnumerable<Report>>(Huller(context).Reports);

        /// <summary>A report PDF on the grower's loads and runs of the context's huller and crop year.</summary>
        Task<byte[]> HullerReport(ApiRequestContext context, int growerID, string title, Func<List<SeedLoad>, List<SeedRun>, IEnumerable<string>> lines)
        {
            var huller = Huller(context);
            var grower = huller.Growers.FirstOrDefault(g => g.GrowerID == growerID && IsMine(huller, growerID)) ?? throw new ApiError(404, "Grower not found");
            var year = context.CropYear ?? Data.ProductionCropYear;
            var header = new[] { $"{huller.HullerName} - {grower.GrowerName} - Crop Year {year}", "" };
            return Task.FromResult(Documents.Pdf(title, header.Concat(lines(Loads(context, growerID, IsPriorYear(year)), Runs(context, growerID)))));
        }

        static IEnumerable<string> LoadLines(IEnumerable<SeedLoad> loads) =>
            loads.Select(l => $"{l.FieldTicketNumber}  {l.DeliveryDate}  {l.FieldLocation}  {l.VarietyDescription}  gross {l.GrossWeight:N0}  tare {l.TareWeight:N0}  net {l.NetWeight:N0} lbs");

        static IEnumerable<string> RunLines(IEnumerable<SeedRun> runs) =>
            runs.Select(r => $"Run {r.RunID}  {r.RunalidationDate:d}  {r.FieldDescription}  {r.VarietyDescription}  bins {r.BinCount}  load {r.LoadWeight:N0}  meat {r.BinMeatWeight:N0}  turnout {r.TurnoutFormatted}");

        static IEnumerable<string> Totals<T>(IEnumerable<T> items, Func<T, string> key, Func<T, int> weight) =>
            items.GroupBy(key).Select(g => $"{g.Key}: {g.Sum(weight):N0} lbs").DefaultIfEmpty("No data");

        static IEnumerable<string> TurnoutByFieldVariety(IEnumerable<SeedRun> runs) =>
            runs.GroupBy(r => $"{r.FieldDescription} / {r.VarietyDescription}")
                .Select(g => $"{g.Key}: load {g.Sum(r => r.LoadWeight):N0}  meat {g.Sum(r => r.BinMeatWeight):N0}  turnout {(decimal)g.Sum(r => r.BinMeatWeight) / g.Sum(r => r.LoadWeight):P2}");

        public Task<byte[]> FieldTicketDeliveries(ApiRequestContext context, int growerID) => HullerReport(context, growerID, "Field Ticket Deliveries", (l, r) => LoadLines(l));
        public Task<byte[]> GetDeliveryCommitmentSummary(ApiRequestContext context, int growerID) => HullerReport(context, growerID, "Delivery Commitment Summary", (l, r) => Totals(l, x => x.VarietyDescription, x => x.NetWeight));
        public Task<byte[]> GetManifests(ApiRequestContext context, int growerID) => HullerReport(context, growerID, "Manifests", (l, r) => r.Select(x => $"Run {x.RunID}  {x.VarietyDescription}  {x.BinCount} bins  {x.BinMeatWeight:N0} lbs"));
        public Task<byte[]> GetUncommittedProduct(ApiRequestContext context, int growerID) => HullerReport(context, growerID, "Uncommitted Product", (l, r) => Totals(r, x => x.VarietyDescription, x => x.BinMeatWeight));
        public Task<byte[]> GetTurnoutByRun(ApiRequestContext context, int growerID) => HullerReport(context, growerID, "Turnout by Run", (l, r) => RunLines(r));
        public Task<byte[]> GetTurnoutByGrowerFieldVariety(ApiRequestContext context, int growerID) => HullerReport(context, growerID, "Turnout by Grower/Field/Variety", (l, r) => TurnoutByFieldVariety(r));
        public Task<byte[]> GetCurrentStockpile(ApiRequestContext context, int growerID) => HullerReport(context, growerID, "Current Stockpile", (l, r) => Totals(l, x => x.VarietyDescription, x => x.NetWeight));
        public Task<byte[]> GetTHCTurnoutByRun(ApiRequestContext context, int growerID) => HullerReport(context, growerID, "THC Turnout by Run", (l, r) => RunLines(r));
        public Task<byte[]> GetTHCTurnoutByGrowerFieldVariety(ApiRequestContext context, int growerID) => HullerReport(context, growerID, "THC Turnout by Grower/Field/Variety", (l, r) => TurnoutByFieldVariety(r));
        public Task<byte[]> CommitmentByHandler(ApiRequestContext context, int growerID) => HullerReport(context, growerID, "Commitment by Handler", (l, r) => Totals(r, x => x.VarietyDescription, x => x.BinMeatWeight));
        public Task<byte[]> RunSummary(ApiRequestContext context, int growerID) => HullerReport(context, growerID, "Run Summary", (l, r) => Totals(r, x => x.VarietyDescription, x => x.BinMeatWeight));
        public Task<byte[]> StockpileHistory(ApiRequestContext context, int growerID) => HullerReport(context, growerID, "Stockpile History", (l, r) => LoadLines(l.OrderBy(x => x.LoadID)));
        public Task<byte[]> AdjTurnoutByRun(ApiRequestContext context, int growerID) => HullerReport(context, growerID, "Adjusted Turnout by Run", (l, r) => RunLines(r));
        public Task<byte[]> AdjTurnoutByGrowerFieldVariety(ApiRequestContext context, int growerID) => HullerReport(context, growerID, "Adjusted Turnout by Grower/Field/Variety", (l, r) => TurnoutByFieldVariety(r));
        public Task<byte[]> AdjRunSummary(ApiRequestContext context, int growerID) => HullerReport(context, growerID, "Adjusted Run Summary", (l, r) => Totals(r, x => x.VarietyDescription, x => x.BinMeatWeight));

        public Task<byte[]> RunReport(ApiRequestContext context, int growerID, int runID) =>
            HullerReport(context, growerID, $"Run Report - Run {runID}", (l, r) =>
            {
                var run = r.FirstOrDefault(x => x.RunID == runID) ?? throw new ApiError(404, "Run not found");
                return RunLines(new[] { run }).Concat(LoadLines(l.Where(x => x.FieldLocation == run.FieldDescription && x.VarietyDescription == run.VarietyDescription)));
            });

        #endregion

        #region HandlerInformation

        public Task<IEnumerable<HandlerInformation>> GetHandlersByGrower(ApiRequestContext context) =>
            Task.FromResult<IEnumerable<HandlerInformation>>(Data.Handlers.Where(h => user.HandlerGrowers.Any(l => l.HandlerID == h.HandlerID))
                .Select(h => new HandlerInformation { HandlerID = h.HandlerID, HandlerName = h.HandlerName, LogoPath = h.LogoPath, CropYears = h.CropYears })
                .ToList());

        #endregion
    }
}
