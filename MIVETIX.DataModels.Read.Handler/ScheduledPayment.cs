/*
 * One step of a contract's payment schedule: a fixed date, an event type and two percentages
 * formatted for display.
 */
using System;

namespace MIVETIX.DataModels.Read.Handler
{
    public class ScheduledPayment
    {
        public int ID { get; set; }
        public int CropYear { get; set; }
        public DateTime FlatDate { get; set; }
        public decimal PercentageOfTotal { get; set; }
        public decimal PercentageOfPenalty { get; set; }
        public string PaymentEventType { get; set; }

        /// <summary>
        /// F2 shows the stored number as-is, with no scaling by 100 and no grouping, so 2.5 gives
        /// "2.50%".
        /// </summary>
        public string FormattedPercentageOfPenalties
        {
            get
            {
                return PercentageOfPenalty.ToString("F2") + "%";
            }
        }

        /// <summary>
        /// Same format as the penalty text: 25 gives "25.00%", and 0.25 gives "0.25%".
        /// </summary>
        public string FormattedPercentageOfTotal
        {
            get
            {
                return PercentageOfTotal.ToString("F2") + "%";
            }
        }
    }
}
