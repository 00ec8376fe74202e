// Stand-in for the maker's servers: the handler API, GET {HandlerApiUrl}/handler/{handlerID}/...
// with the endpoints the app's view models ask for, plain JSON (Newtonsoft, as the app reads it).
// No auth token or a bad one: 403; an expired one: 410; nothing to give: 404. The report URLs it
// hands out point back at it and answer PDFs.
using MIVETIX.DataModels.Read.Handler;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GarsaLix.Server
{
    public class HandlerApi
    {
        readonly ServerHost host;

        public HandlerApi(ServerHost host)
        {
            this.host = host;
        }

        public void Map(WebApplication app)
        {
            var api = app.MapGroup("/handler/{handlerID:int}");
            api.AddEndpointFilter(async (context, next) =>
            {
                var user = host.Authenticate(context.HttpContext, out var expired);
                if (user == null)
                    return Results.StatusCode(expired ? 410 : 403);
                var handlerID = int.Parse((string)context.HttpContext.Request.RouteValues["handlerID"]);
                var handler = host.State.Data.Handlers.FirstOrDefault(h => h.HandlerID == handlerID && user.HandlerGrowers.Any(l => l.HandlerID == handlerID));
                if (handler == null)
                    return Results.NotFound();
                context.HttpContext.Items["caller"] = new Caller(handler, user);
                return await next(context);
            });

            api.MapGet("Features/MaintenanceStatus", (HttpContext c) => Json(host.Settings.HandlersUnderMaintenance.Contains(Of(c).Handler.HandlerID)));

            // Without a crop year: whether the handler has price sheets; with one: that year's latest.
            api.MapGet("PriceSheets", (HttpContext c, int? cropYear) => Json(cropYear == null
                ? Of(c).Handler.PriceSheets.Any()
                : Of(c).Handler.PriceSheets.Where(p => p.CropYear == cropYear).OrderByDescending(p => p.EffectiveDate).FirstOrDefault()));

            api.MapGet("Growers", (HttpContext c, int cropYear) => Json(Of(c).Handler.Growers
                .Where(g => Of(c).IsMine(g.ID) && g.Fields.Any(f => f.CropYear == cropYear))
                .Select(g => new Grower { ID = g.ID, Name = g.Name, CropYear = cropYear, Fields = g.Fields.Where(f => f.CropYear == cropYear).ToList() })));

            api.MapGet("grower/{growerID:int}/USDACertificates", (HttpContext c, int growerID, int cropYear, bool withInventories) =>
            {
                var certificates = JArray.FromObject(Of(c).Handler.USDACertificates.Where(u => Of(c).IsMine(growerID) && u.GrowerID == growerID && u.CropYear == cropYear));
                if (!withInventories)
                    foreach (JObject certificate in certificates)
                        certificate["Inventories"] = null;
                return Json(certificates);
            });

            // With mediaID: the certificate's scan.
            api.MapGet("USDACertificates/{id:int}", (HttpContext c, int id, string mediaID) =>
            {
                var certificate = Of(c).Handler.USDACertificates.FirstOrDefault(u => u.ID == id && Of(c).IsMine(u.GrowerID));
                if (mediaID == null || certificate?.MediaID == null)
                    return Json(certificate);
                return Json(new USDAImage { CertificateNumber = certificate.CertificateNumber, ImageData = Documents.Png(certificate.ID, 640, 480), MIMEType = "image/png" });
            });

            api.MapGet("grower/{growerID:int}/handlergrowerreports", (HttpContext c, int growerID, int cropYear) => Json(Of(c).IsMine(growerID)
                ? Of(c).Handler.Reports.Select(r => new HandlerReport
                {
                    Description = r.Description,
                    Type = r.Type,
                    GrowerPortalFeatureID = r.GrowerPortalFeatureID,
                    DisableReport = r.DisableReport,
                    URL = ReportUrl(Of(c).Handler, r.Code, growerID, cropYear)
                })
                : null));

            api.MapGet("grower/{growerID:int}/handlergrowerdeliveryreports", (HttpContext c, int growerID, int cropYear) => Json(Of(c).Shipments(growerID, cropYear)
                .Select(s => new HandlerReport
                {
                    Description = $"Delivery Report - Shipment {s.HullerShipmentID} ({s.DeliveryDate:MM/dd/yyyy})",
                    Type = HandlerReport.ReportType.Standard,
                    URL = ReportUrl(Of(c).Handler, "delivery", growerID, cropYear) + $"&shipmentID={s.ID}"
                })));

            api.MapGet("features", (HttpContext c) => Json(Of(c).Handler.Features));

            api.MapGet("features/{id:int}", (HttpContext c, int id) => Json(Of(c).Handler.Features.FirstOrDefault(f => f.GrowerPortalFeatureID == id)));

            api.MapGet("grower/{growerID:int}/ContractsV2", (HttpContext c, int growerID, int cropYear) => Json(Of(c).Contracts(growerID, cropYear)));

            api.MapGet("grower/{growerID:int}/ContractsV2/{termID:int}/{typeID:int}", (HttpContext c, int growerID, int termID, int typeID, int cropYear) =>
                Json(Of(c).Contracts(growerID, cropYear).FirstOrDefault(t => t.ID == termID && t.ContractTypeID == typeID)));

            api.MapGet("grower/{growerID:int}/Shipments", (HttpContext c, int growerID, int cropYear) => Json(Of(c).Shipments(growerID, cropYear)));

            // A manifest scan has a front and a back page.
            api.MapGet("Manifests/{id:int}", (HttpContext c, int id) =>
            {
                var manifest = Of(c).Handler.Shipments.Where(s => Of(c).IsMine(s.GrowerID)).SelectMany(s => s.Manifests).FirstOrDefault(m => m.ID == id);
                return Json(manifest?.MediaGroupID == null ? null
                    : Enumerable.Range(1, 2).Select(page => new ManifestImage { ImageData = Documents.Png(id * 10 + page, 480, 640), MimeType = "image/png" }));
            });

            api.MapGet("reports/{code}", (HttpContext c, string code, int growerID, int cropYear, int? shipmentID) =>
            {
                var caller = Of(c);
                var grower = caller.Handler.Growers.FirstOrDefault(g => g.ID == growerID && caller.IsMine(growerID));
                if (grower == null)
                    return Results.NotFound();
                var header = new[] { $"{caller.Handler.HandlerName} - {grower.Name} - Crop Year {cropYear}", "" };
                IEnumerable<string> lines;
                string title;
                switch (code)
                {
                    case "contracts":
                        title = "Contract Summary";
                        lines = caller.Contracts(growerID, cropYear).Select(t => $"{t.FormattedContractID}  {t.Variety}  {t.ProductType}  {t.FarmingType}  {t.WeightText}  {t.Price}  {t.DetailsText}");
                        break;
                    case "usda":
                        title = "USDA Summary";
                        lines = caller.Handler.USDACertificates.Where(u => u.GrowerID == growerID && u.CropYear == cropYear)
                            .Select(u => $"{u.CertificateNumber}  {u.DateOfInspection:MM/dd/yyyy}  {u.Field}  {u.Variety}  {u.ProductType}  gross {u.GrossWeight:N0}  edible {u.EdibleKernelsPercent}%  foreign {u.ForeignMaterialPercent}{u.ForeignMaterialSuffix}");
                        break;
                    case "shipments":
                        title = "Shipment Summary";
                        lines = caller.Shipments(growerID, cropYear).Select(s => $"{s.HullerShipmentID}  {s.DeliveryDate:MM/dd/yyyy}  {s.Huller}  {s.Status}  net {s.Net:N0}  manifests {s.ManifestCount}");
                        break;
                    case "delivery":
                        var shipment = caller.Shipments(growerID, cropYear).FirstOrDefault(s => s.ID == shipmentID);
                        if (shipment == null)
                            return Results.NotFound();
                        title = $"Delivery Report - Shipment {shipment.HullerShipmentID}";
                        lines = new[] { $"{shipment.DeliveryDate:MM/dd/yyyy}  {shipment.Huller}  {shipment.DeliveryMethod}  {shipment.Status}  gross {shipment.Gross:N0}  tare {shipment.Tare:N0}  net {shipment.Net:N0}" }
                            .Concat(shipment.Manifests.Select(m => $"Manifest {m.ManifestNumber}  {m.Field}  {m.Variety}  {m.ProductType}  gross {m.Gross:N0}  tare {m.Tare:N0}  net {m.Net:N0}"));
                        break;
                    default:
                        return Results.NotFound();
                }
                return Results.File(Documents.Pdf(title, header.Concat(lines)), "application/pdf");
            });
        }

        string ReportUrl(SeedHandler handler, string code, int growerID, int cropYear) =>
            $"{host.HandlerApiUrl}/handler/{handler.HandlerID}/reports/{code}?growerID={growerID}&cropYear={cropYear}";

        static Caller Of(HttpContext context) => (Caller)context.Items["caller"];

        /// <summary>The value as JSON; nothing to give (null) is a 404.</summary>
        static IResult Json(object value) =>
            value == null ? Results.NotFound() : Results.Text(JsonConvert.SerializeObject(value), "application/json");

        /// <summary>The handler asked for and the auth token's user.</summary>
        class Caller
        {
            public Caller(SeedHandler handler, SeedUser user)
            {
                Handler = handler;
                User = user;
            }

            public SeedHandler Handler { get; }
            public SeedUser User { get; }

            public bool IsMine(int growerID) => User.HandlerGrowers.Any(l => l.HandlerID == Handler.HandlerID && l.GrowerID == growerID);

            public List<SeedContractTerm> Contracts(int growerID, int cropYear) =>
                Handler.Contracts.Where(t => IsMine(growerID) && t.GrowerID == growerID && t.CropYear == cropYear).ToList();

            public List<SeedShipment> Shipments(int growerID, int cropYear) =>
                Handler.Shipments.Where(s => IsMine(growerID) && s.GrowerID == growerID && s.CropYear == cropYear).ToList();
        }
    }
}
