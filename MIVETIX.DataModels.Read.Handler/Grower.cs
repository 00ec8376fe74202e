/*
 * Pairs a grower's ID, crop year and name with its Field list, which stays null until assigned.
 */
using System.Collections.Generic;

namespace MIVETIX.DataModels.Read.Handler
{
    public class Grower
    {
        public int ID { get; set; }
        public int CropYear { get; set; }
        public string Name { get; set; }
        public List<Field> Fields { get; set; }
    }
}
