using System;

namespace MIVETIX.DataModels.Read
{
    /// <summary>
    /// A load delivered by a grower. MediaText is what the scan column shows: a load with media
    /// can be scanned, a prior-year load has none, and any other load can have its media requested.
    /// </summary>
    public class Load
    {
        public int LoadID { get; set; }
        public string FieldTicketNumber { get; set; }
        public string FieldLocation { get; set; }
        public string VarietyDescription { get; set; }
        public string DeliveryDate { get; set; }
        public int GrossWeight { get; set; }
        public int TareWeight { get; set; }
        public int NetWeight { get; set; }
        public Guid? MediaID { get; set; }
        public bool IsPriorYear { get; set; }
        public bool IsMediaRequested { get; set; }
        public string MediaText
        {
            get
            {
                if (MediaID.HasValue)
                    return "Scan";
                if (IsPriorYear)
                    return "N/A";
                return IsMediaRequested ? "Requested" : "Request";
            }
        }
    }
}
