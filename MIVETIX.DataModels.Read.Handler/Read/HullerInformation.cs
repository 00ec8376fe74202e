namespace MIVETIX.DataModels.Read
{
    /// <summary>
    /// A huller for one crop year, with the logo the pages show.
    /// </summary>
    public class HullerInformation
    {
        public int HullerID { get; set; }
        public string HullerName { get; set; }
        public string SmallLogoPath { get; set; }
        public int CropYear { get; set; }
    }
}
