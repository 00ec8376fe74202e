/*
 * Carries a handler's ID, logo path, name and a sequence of crop-year numbers.
 */
using System.Collections.Generic;

namespace MIVETIX.DataModels.Read.Handler
{
    public class HandlerInformation
    {
        public int HandlerID { get; set; }
        public string LogoPath { get; set; }
        public string HandlerName { get; set; }
        public IEnumerable<int> CropYears { get; set; }
    }
}
