/*
 * Read model for a contract term. It holds identifiers, crop year, delivery date, variety, product
 * and farming type, weight bounds and the assigned weight, along with the attached payment
 * schedule and pool products. Its computed properties turn the stored values into display text.
 * The fixed, pool and spot term types derive from it. ContractTypeID decides which heading and
 * weight text are produced.
 */
using System;
using System.Collections.Generic;

namespace MIVETIX.DataModels.Read.Handler
{
    public class ContractTerm
    {
        public int ID { get; set; }
        public int ContractID { get; set; }
        public string FormattedContractID { get; set; }
        public int CropYear { get; set; }
        public int ContractTypeID { get; set; }
        public string DeliveryDate { get; set; }
        /// <summary>
        /// Read-only alias that returns DeliveryDate unchanged.
        /// </summary>
        public string DateDelivered { get { return DeliveryDate; } }
        public string Variety { get; set; }
        public int? VarietyID { get; set; }
        public int? VarietyGroupID { get; set; }
        public int? FarmingTypeID { get; set; }
        public string FarmingType { get; set; }
        public int? ProductTypeID { get; set; }
        public string ProductType { get; set; }
        public int? WeightMinimum { get; set; }
        public int? WeightMaximum { get; set; }
        public int AssignedWeight { get; set; }

        public object DropDownView { get; set; }

        /// <summary>
        /// Neither list is created here, so both stay null until assigned.
        /// </summary>
        public List<ScheduledPayment> Payments { get; set; }
        public List<PoolProduct> PoolProducts { get; set; }
        public decimal? PricePerPound { get; set; }
        public string PoolName { get; set; }
        /// <summary>
        /// Uses the current culture's currency format with two decimals, so 0.85 under en-US gives
        /// "$0.85/lb". A null PricePerPound gives "N/A".
        /// </summary>
        public string Price
        {
            get
            {
                if (PricePerPound.HasValue)
                    return String.Format("{0:C2}/lb", PricePerPound);
                else
                    return "N/A";
            }
        }

        public string OunceCountTextualRepresentation { get; set; }
        /// <summary>
        /// Only ContractTypeID 2 gets "Pool Products". Every other value, including the default 0,
        /// gets "Payment Schedule".
        /// </summary>
        public string DetailsText
        {
            get
            {
                if (ContractTypeID != 2)
                    return "Payment Schedule";
                else
                    return "Pool Products";
            }
        }

        /// <summary>
        /// N0 uses the current culture. Outside type 2, AssignedWeight 12000 with WeightMinimum
        /// 10000 gives "12,000 lbs / 10,000 lbs", and a null minimum formats as empty. For type 2,
        /// AssignedWeight appears on both sides.
        /// </summary>
        public string WeightText
        {
            get
            {
                if (ContractTypeID != 2)
                    return String.Format("{0:N0} lbs", AssignedWeight) + " / " + String.Format("{0:N0} lbs", WeightMinimum);
                else
                    return String.Format("{0:N0} lbs", AssignedWeight) + " / " + String.Format("{0:N0} lbs", AssignedWeight);
            }
        }

        public bool DisablePoolProduct { get; set; }
    }
}
