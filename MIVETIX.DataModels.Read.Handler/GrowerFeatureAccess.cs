/*
 * Pairs a feature ID with nullable hide and disable flags, so either can be unset.
 */
namespace MIVETIX.DataModels.Read.Handler
{
    public class GrowerFeatureAccess
    {
        public bool? Hide { get; set; }
        public bool? Disable { get; set; }
        public int GrowerPortalFeatureID { get; set; }
    }
}
