/*
 * Read model for one product in a pool: its variety, types, weight, total and the PoolPaymentItem
 * list. Two getters project that list into descriptions and prices. Both walk the same list in the
 * same order, so the results line up index by index. Each read builds a new list, and
 * PoolPaymentItems must be non-null.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace MIVETIX.DataModels.Read.Handler
{
    public class PoolProduct
    {
        public decimal Total { get; set; }
        public List<PoolPaymentItem> PoolPaymentItems { get; set; }

        /// <summary>
        /// Each item's PaymentDescription needs its PoolPayment set, or the projection throws.
        /// </summary>
        public List<String> PoolPaymentDescriptions
        {
            get
            {
                return PoolPaymentItems.Select(p => p.PaymentDescription).ToList();
            }
        }

        /// <summary>
        /// Always uses en-US currency, whatever the thread culture, so 1234.5 gives "$1,234.50".
        /// ContractTerm.Price instead follows the current culture.
        /// </summary>
        public List<String> PoolPaymentPrices
        {
            get
            {
                return PoolPaymentItems.Select(p => p.Price.ToString("C", new CultureInfo("en-US"))).ToList();
            }
        }

        public string Variety { get; set; }
        public string FarmingType { get; set; }
        public string ProductType { get; set; }
        public int Weight { get; set; }
        /// <summary>
        /// N0 follows the current culture, so 25000 gives "25,000" under en-US.
        /// </summary>
        public string FormattedWeight
        {
            get
            {
                return Weight.ToString("N0");
            }
        }
        public int? ProductTypeID { get; set; }
        public int? VarietyID { get; set; }
        public int? FarmingTypeID { get; set; }

        public object DropDownView { get; set; }
    }
}
