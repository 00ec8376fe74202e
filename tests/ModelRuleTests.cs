/*
 * Checks three computed display properties of the data models against fixed inputs: contract
 * weight and detail text by contract type, moisture as a percentage, and pool payment prices as
 * dollar strings. The tests set the current culture themselves because the formatted text can
 * depend on it.
 */
using System.Collections.Generic;
using System.Globalization;
using MIVETIX.DataModels.Read.Handler;
using Xunit;

namespace GarsaLix.Tests
{
    public class ModelRuleTests
    {
        [Fact]
        public void ContractTermWeightTextFollowsTheContractType()
        {
            // The expected "12,000" uses a comma as the group separator, so the culture is pinned
            // to en-US before the text is read.
            CultureInfo.CurrentCulture = new CultureInfo("en-US");
            // With equal inputs, type 2 shows the assigned weight twice beside "Pool Products",
            // while type 1 shows the minimum as its second figure.
            var pool = new ContractTerm { ContractTypeID = 2, AssignedWeight = 12000, WeightMinimum = 5000 };
            var scheduled = new ContractTerm { ContractTypeID = 1, AssignedWeight = 12000, WeightMinimum = 5000 };

            Assert.Equal("12,000 lbs / 12,000 lbs", pool.WeightText);
            Assert.Equal("Pool Products", pool.DetailsText);
            Assert.Equal("12,000 lbs / 5,000 lbs", scheduled.WeightText);
            Assert.Equal("Payment Schedule", scheduled.DetailsText);
        }

        [Fact]
        public void ExcessiveMoisturePercentKeepsItsFractionAndIsZeroWithoutGrossWeight()
        {
            // 37 over a gross weight of 1000 is expected as 3.7, not 3, so the fraction is kept; a
            // zero gross weight gives 0 rather than a division error.
            Assert.Equal(3.7m, new USDACertificate { ExcessiveMoisture = 37, GrossWeight = 1000 }.ExcessiveMoisturePercent);
            Assert.Equal(0m, new USDACertificate { ExcessiveMoisture = 37, GrossWeight = 0 }.ExcessiveMoisturePercent);
        }

        [Fact]
        public void PoolPaymentPricesAreDollarsInItemOrder()
        {
            // Under fr-FR the expected prices still use "$" and a dot, and 0.125 is expected as
            // "$0.13".
            CultureInfo.CurrentCulture = new CultureInfo("fr-FR");
            var product = new PoolProduct
            {
                PoolPaymentItems = new List<PoolPaymentItem>
                {
                    new PoolPaymentItem { Price = 2.5m },
                    new PoolPaymentItem { Price = 0.125m },
                }
            };

            Assert.Equal(new[] { "$2.50", "$0.13" }, product.PoolPaymentPrices);
        }
    }
}
