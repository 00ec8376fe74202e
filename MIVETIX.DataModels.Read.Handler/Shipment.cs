/*
 * Read model for a shipment. It holds its weights, huller, delivery method and date, status as
 * both number and text, and the truck and trailer marked numbers and plates. Its Manifest list and
 * a manifest count are kept separately.
 */
using System;
using System.Collections.Generic;

namespace MIVETIX.DataModels.Read.Handler
{
    public class Shipment
    {
        /// <summary>
        /// Both ID and EShipmentID are nullable, so this type requires neither identifier.
        /// </summary>
        public int? ID { get; set; }
        public Guid? EShipmentID { get; set; }
        public string DeliveryMethod { get; set; }
        /// <summary>
        /// StatusNumber and Status are set independently, and nothing here keeps them in step.
        /// </summary>
        public int StatusNumber { get; set; }
        public string HullerShipmentID { get; set; }
        /// <summary>
        /// Net is stored, not computed from Gross and Tare.
        /// </summary>
        public int Gross { get; set; }
        public int Tare { get; set; }
        public int Net { get; set; }
        public string Huller { get; set; }
        public string TruckMarkedNumber { get; set; }
        public string TruckLicensePlate { get; set; }
        public string FrontTrailerMarkedNumber { get; set; }
        public string FrontTrailerLicensePlate { get; set; }
        public string RearTrailerMarkedNumber { get; set; }
        public string RearTrailerLicensePlate { get; set; }
        public DateTime? DeliveryDate { get; set; }

        public string Status { get; set; }

        /// <summary>
        /// Stays null until assigned.
        /// </summary>
        public List<Manifest> Manifests { get; set; }
        public object DropDownView { get; set; }

        /// <summary>
        /// Stored apart from Manifests, so nothing here keeps it equal to Manifests.Count. It can
        /// be set while the list is still null.
        /// </summary>
        public int ManifestCount { get; set; }
    }
}
