/*
 * Read model for a USDA inspection certificate. It holds grower, field, variety and type links,
 * raw grade counts and their stored percentages, the ounce count, an optional media ID and the
 * linked Inventory rows. Only the excessive-moisture percentage is computed here, from the raw
 * count and GrossWeight. ExcludingShell and ForeignMaterialSuffix then choose how the
 * foreign-material figure is labelled.
 */
using System;
using System.Collections.Generic;

namespace MIVETIX.DataModels.Read.Handler
{
    public class USDACertificate
    {
        public int ID { get; set; }
        public string CertificateNumber { get; set; }
        public DateTime DateOfInspection { get; set; }
        public int GrowerID { get; set; }
        public string Grower { get; set; }
        public int FieldID { get; set; }
        public string Field { get; set; }
        public int VarietyID { get; set; }
        public string Variety { get; set; }
        public int ProductTypeID { get; set; }
        public string ProductType { get; set; }
        public int? FarmingTypeID { get; set; }
        public string FarmingType { get; set; }
        public int GrossWeight { get; set; }
        public int EdibleKernels { get; set; }
        public int InedibleKernels { get; set; }
        public int ForeignMaterial { get; set; }
        public int LooseHullsShell { get; set; }
        public int Shell { get; set; }
        public int ShellOutLoss { get; set; }
        public int ExcessiveMoisture { get; set; }
        public decimal OunceCount { get; set; }
        public decimal ChippedScratchedPercent { get; set; }
        public Guid? MediaID { get; set; }
        public int CropYear { get; set; }

        /// <summary>
        /// These percentages are stored as given and are not derived from the counts above.
        /// </summary>
        public decimal EdibleKernelsPercent { get; set; }
        public decimal ForeignMaterialPercent { get; set; }
        public decimal InedibleKernelsPercent { get; set; }
        public decimal LooseHullsShellPercent { get; set; }
        public decimal ShellOutLossPercent { get; set; }
        public decimal ShellPercent { get; set; }
        /// <summary>
        /// Nullable, because ExcludingShell treats a missing value as "not excluding shell".
        /// </summary>
        public decimal? ForeignMaterialWithoutShellPercent { get; set; }

        /// <summary>
        /// Decimal division keeps the fraction, so 37 over 1000 gives 3.7. A GrossWeight of 0 gives 0.
        /// </summary>
        public decimal ExcessiveMoisturePercent { get { return GrossWeight == 0 ? 0 : (ExcessiveMoisture * 100m) / GrossWeight; } }

        public int AssignedWeight { get; set; }

        public object DropDownView { get; set; }

        /// <summary>
        /// True only when ProductTypeID is 2 and ForeignMaterialWithoutShellPercent has a value.
        /// ProductTypeID 2 with a value of 1.2 gives true, while ProductTypeID 1 with the same
        /// value gives false.
        /// </summary>
        public bool ExcludingShell { get { if (ProductTypeID == 2) return ForeignMaterialWithoutShellPercent.HasValue; else return false; } }
        /// <summary>
        /// Appends an asterisk to the percent sign whenever ExcludingShell is true. Otherwise it
        /// gives a plain "%".
        /// </summary>
        public string ForeignMaterialSuffix { get { if (!ExcludingShell) return "%"; else return "%*"; } }

        /// <summary>
        /// Stays null until assigned.
        /// </summary>
        public List<Inventory> Inventories { get; set; }
    }
}
