namespace MIVETIX.DataModels.Read
{
    /// <summary>
    /// A huller report a grower can open; the id picks the report.
    /// </summary>
    public class Report
    {
        public int GrowerReportID { get; set; }
        public string GrowerReportDescription { get; set; }
    }
}
