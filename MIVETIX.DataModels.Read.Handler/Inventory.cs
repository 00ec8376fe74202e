/*
 * Read model for one inventory record. It holds container and bin identifiers, an optional
 * internal bin Guid, variety or variety-group IDs with a combined label, product and farming type,
 * weights, an optional manifest link and the crop year. Every value is set directly, and nothing
 * here is derived.
 */
using System;

namespace MIVETIX.DataModels.Read.Handler
{
    public class Inventory
    {
        public int ID { get; set; }
        public Guid? EBinID { get; set; }
        public int InventoryContainerID { get; set; }
        public string InventoryContainer { get; set; }
        public string ExternalBinID { get; set; }
        public string VarietyOrVarietyGroup { get; set; }
        public int? VarietyID { get; set; }
        public int? VarietyGroupID { get; set; }
        public int ProductTypeID { get; set; }
        public string ProductType { get; set; }
        public int FarmingTypeID { get; set; }
        public string FarmingType { get; set; }
        /// <summary>
        /// Gross, Tare and Net are stored independently. Net is never computed from the other two
        /// here.
        /// </summary>
        public int Gross { get; set; }
        public int Tare { get; set; }
        public int Net { get; set; }
        /// <summary>
        /// Nullable, so an inventory row need not point at a manifest.
        /// </summary>
        public int? ManifestID { get; set; }
        public string ManifestNumber { get; set; }
        public int CropYear { get; set; }
    }
}
