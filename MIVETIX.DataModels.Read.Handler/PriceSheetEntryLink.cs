/*
 * Holds one price line under a variety-or-group link. It carries optional size range, variety,
 * group and price, plus descriptions for each, and formats the price for display.
 */
namespace MIVETIX.DataModels.Read.Handler
{
    public class PriceSheetEntryLink
    {
        public int ID { get; set; }
        public int PriceSheetEntryID { get; set; }
        public int? SizeRangeID { get; set; }
        public int? VarietyID { get; set; }
        public int? VarietyGroupID { get; set; }
        public decimal? Price { get; set; }
        public int ProductTypeID { get; set; }
        public int StatusID { get; set; }
        public int CropYear { get; set; }
        public string VarietyDescription { get; set; }
        public string VarietyGroupDescription { get; set; }
        public string SizeRangeDescription { get; set; }
        public string ProductTypeDescription { get; set; }

        /// <summary>
        /// The dollar sign is fixed text, while N2 grouping and the decimal separator follow the
        /// current culture. Under en-US, 1234.5 gives "$1,234.50" and -5 gives "$-5.00". A null
        /// Price gives "N/A".
        /// </summary>
        public string FormattedPrice
        {
            get
            {
                if (Price.HasValue)
                    return string.Format("${0}", Price.Value.ToString("N2"));
                return "N/A";
            }
        }
    }
}
