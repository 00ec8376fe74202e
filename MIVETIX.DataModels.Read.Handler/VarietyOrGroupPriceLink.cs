/*
 * Ties a price sheet entry to a variety or variety group and a product type. It is the middle
 * level between PriceSheetEntry and its PriceSheetEntryLink prices.
 */
using System.Collections.Generic;

namespace MIVETIX.DataModels.Read.Handler
{
    public class VarietyOrGroupPriceLink
    {
        public int ID { get; set; }
        public int PriceSheetEntryID { get; set; }
        /// <summary>
        /// Both are nullable, so a row may name a variety, a group, or neither. The Description
        /// text carries the label.
        /// </summary>
        public int? VarietyID { get; set; }
        public int? VarietyGroupID { get; set; }
        public int ProductTypeID { get; set; }
        public int StatusID { get; set; }
        public int CropYear { get; set; }
        public string Description { get; set; }
        public string ProductTypeDescription { get; set; }

        /// <summary>
        /// Stays null until assigned. Each child repeats this row's PriceSheetEntryID and carries
        /// its own nullable variety and group IDs.
        /// </summary>
        public List<PriceSheetEntryLink> PriceSheetEntryLinks { get; set; }
    }
}
