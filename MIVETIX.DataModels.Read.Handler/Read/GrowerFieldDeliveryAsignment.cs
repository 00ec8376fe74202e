using System.Collections.Generic;

namespace MIVETIX.DataModels.Read
{
    /// <summary>
    /// A grower with each of its fields and the weight delivered from it, in server order.
    /// </summary>
    public class GrowerFieldDeliveryAsignment
    {
        public int GrowerID { get; set; }
        public string GrowerName { get; set; }
        public List<KeyValuePair<string, int>> FieldsWithWeights { get; set; }
    }
}
