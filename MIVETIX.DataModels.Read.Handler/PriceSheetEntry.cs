/*
 * Heads a price sheet with effective and optional publish dates, a status, a message and a crop
 * year. Beneath it sit the VarietyOrGroupPriceLink rows.
 */
using System;
using System.Collections.Generic;

namespace MIVETIX.DataModels.Read.Handler
{
    public class PriceSheetEntry
    {
        public int ID { get; set; }
        public DateTime EffectiveDate { get; set; }
        public DateTime? PublishDate { get; set; }
        public int StatusID { get; set; }
        public string Message { get; set; }
        public int CropYear { get; set; }

        /// <summary>
        /// A public field, not a property like the other members here, so code that reflects over
        /// properties alone will not see it.
        /// </summary>
        public List<VarietyOrGroupPriceLink> VarietyOrGroupPriceLinks;
    }
}
