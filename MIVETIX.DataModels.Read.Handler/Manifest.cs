/*
 * Read model for a manifest. It holds its weights, descriptive labels and optional media group,
 * plus the Inventory rows that belong to it.
 */
using System;
using System.Collections.Generic;

namespace MIVETIX.DataModels.Read.Handler
{
    public class Manifest
    {
        /// <summary>
        /// Both ID and EManifestID are nullable, so this type requires neither identifier.
        /// </summary>
        public int? ID { get; set; }
        public Guid? EManifestID { get; set; }
        public string ManifestNumber { get; set; }
        public int Gross { get; set; }
        public int Tare { get; set; }
        public int Net { get; set; }
        public string Grower { get; set; }
        public string Field { get; set; }
        public string Variety { get; set; }
        public string ProductType { get; set; }
        public string FarmingType { get; set; }
        public Guid? MediaGroupID { get; set; }

        /// <summary>
        /// Not initialized here, so it stays null until the inventories are assigned.
        /// </summary>
        public List<Inventory> Inventories { get; set; }

        public object DropDownView { get; set; }
    }
}
