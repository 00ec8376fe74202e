using System;

namespace MIVETIX.DataModels.Read
{
    /// <summary>
    /// A media item (photo or scan) kept for a grower, with its thumbnail bytes.
    /// </summary>
    public class OtherMedia
    {
        public Guid MediaID { get; set; }
        public byte[] MediaThumb { get; set; }
        public string FieldDescription { get; set; }
        public string VarietyDescription { get; set; }
        public string EntityDescription { get; set; }
        public DateTime MediaDTS { get; set; }
        public string MediaDetails { get; set; }
        public string MediaAdditionalDetails { get; set; }
    }
}
