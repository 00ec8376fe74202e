// Stand-in for the maker's servers: what the server stand-in holds in memory. Data is the seed
// (data/seed.json); devices, error logs and media requests are what the app sent. Tests read it.
using System.Collections.Concurrent;
using MIVETIX.DataModels.Read;
using MIVETIX.DataModels.Read.Handler;

namespace GarsaLix.Server
{
    public class ServerState
    {
        public SeedData Data { get; internal set; }
        public ConcurrentDictionary<string, DeviceRecord> Devices { get; } = new ConcurrentDictionary<string, DeviceRecord>();
        public ConcurrentQueue<ErrorLog> ErrorLogs { get; } = new ConcurrentQueue<ErrorLog>();
        public ConcurrentQueue<MediaRequest> MediaRequests { get; } = new ConcurrentQueue<MediaRequest>();
    }

    public class DeviceRecord
    {
        public string DeviceUniqueID { get; set; }
        public int UserID { get; set; }
        public int DeviceType { get; set; }
        public DeviceInfo Info { get; set; }
        public int? GrowerOnlineID { get; set; }
        public string RefreshToken { get; set; }
        public NotificationsSetting NotificationsSetting { get; set; }
    }

    public class MediaRequest
    {
        public int UserID { get; set; }
        public int HullerID { get; set; }
        public int CropYear { get; set; }
        public int FieldTicketID { get; set; }
    }

    #region Seed

    public class SeedData
    {
        public int ProductionCropYear { get; set; }
        public List<NotificationType> NotificationTypes { get; set; }
        public List<SeedUser> Users { get; set; }
        public List<SeedHuller> Hullers { get; set; }
        public List<SeedHandler> Handlers { get; set; }
    }

    public class SeedUser
    {
        public int UserID { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string FullName { get; set; }
        public List<UserGrowerWebLink> HullerGrowers { get; set; }
        public List<HandlerGrowerLink> HandlerGrowers { get; set; }
    }

    public class HandlerGrowerLink
    {
        public int HandlerID { get; set; }
        public int GrowerID { get; set; }
    }

    public class SeedHuller
    {
        public int HullerID { get; set; }
        public string HullerName { get; set; }
        public string SmallLogoPath { get; set; }
        public bool PortalUp { get; set; }
        public List<int> CropYears { get; set; }
        /// <summary>RunSetting.TurnoutType per crop year.</summary>
        public Dictionary<int, int> TurnoutTypes { get; set; }
        public List<Report> Reports { get; set; }
        public List<SeedHullerGrower> Growers { get; set; }
        public List<SeedLoad> Loads { get; set; }
        public List<SeedRun> Runs { get; set; }
        public List<SeedMedia> Media { get; set; }
        public List<SeedActivity> RecentActivities { get; set; }
    }

    public class SeedHullerGrower
    {
        public int GrowerID { get; set; }
        public string GrowerName { get; set; }
        public List<Field> Fields { get; set; }
    }

    public class SeedLoad : Load
    {
        public int GrowerID { get; set; }
        public int CropYear { get; set; }
    }

    public class SeedRun : Run
    {
        public int GrowerID { get; set; }
        public int CropYear { get; set; }
    }

    public class SeedMedia : OtherMedia
    {
        public int GrowerID { get; set; }
        public int CropYear { get; set; }
    }

    public class SeedActivity : RecentActivity
    {
        public int CropYear { get; set; }
    }

    public class SeedHandler
    {
        public int HandlerID { get; set; }
        public string HandlerName { get; set; }
        public string LogoPath { get; set; }
        public bool UnderMaintenance { get; set; }
        public List<int> CropYears { get; set; }
        public List<Grower> Growers { get; set; }
        public List<PriceSheetEntry> PriceSheets { get; set; }
        public List<SeedContractTerm> Contracts { get; set; }
        public List<USDACertificate> USDACertificates { get; set; }
        public List<SeedShipment> Shipments { get; set; }
        public List<SeedHandlerReport> Reports { get; set; }
        public List<GrowerFeatureAccess> Features { get; set; }
    }

    public class SeedContractTerm : ContractTerm
    {
        public int GrowerID { get; set; }
    }

    public class SeedShipment : Shipment
    {
        public int GrowerID { get; set; }
        public int CropYear { get; set; }
    }

    public class SeedHandlerReport : HandlerReport
    {
        /// <summary>Which document the report's URL makes: contracts, usda, shipments or delivery.</summary>
        public string Code { get; set; }
    }

    #endregion
}
