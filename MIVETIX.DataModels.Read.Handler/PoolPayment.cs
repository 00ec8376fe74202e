/*
 * Holds an optional payment date, a description and a crop year.
 */
using System;

namespace MIVETIX.DataModels.Read.Handler
{
    public class PoolPayment
    {
        public DateTime? PaymentDate { get; set; }
        public String Description { get; set; }

        public int CropYear { get; set; }
    }
}
