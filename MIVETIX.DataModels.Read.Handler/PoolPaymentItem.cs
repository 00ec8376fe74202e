/*
 * Prices one variety, group, product and farming type combination within a pool payment.
 * PoolProduct lists these and projects them into display text.
 */
namespace MIVETIX.DataModels.Read.Handler
{
    public class PoolPaymentItem
    {
        public PoolPayment PoolPayment { get; set; }
        public string Variety { get; set; }
        public string VarietyGroup { get; set; }
        public string ProductType { get; set; }
        public string FarmingType { get; set; }

        /// <summary>
        /// Reads through PoolPayment, so PoolPayment must be set first or this throws
        /// NullReferenceException.
        /// </summary>
        public string PaymentDescription
        {
            get
            {
                return this.PoolPayment.Description;
            }
        }

        public decimal Price { get; set; }
    }
}
