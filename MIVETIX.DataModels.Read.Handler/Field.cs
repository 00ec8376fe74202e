/*
 * Holds a field's ID, description, crop year and net delivery weight as plain values.
 */
namespace MIVETIX.DataModels.Read.Handler
{
    public class Field
    {
        public int ID { get; set; }
        public string Description { get; set; }
        public int CropYear { get; set; }
        public int NetDeliveryWeight { get; set; }
    }
}
