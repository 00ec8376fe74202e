using System;

namespace MIVETIX.DataModels.Read
{
    /// <summary>
    /// A processing run of a grower's loads; Turnout is a fraction (0.25 = 25%).
    /// </summary>
    public class Run
    {
        public int RunID { get; set; }
        public string FieldDescription { get; set; }
        public string VarietyDescription { get; set; }
        public DateTime? RunalidationDate { get; set; }
        public int BinCount { get; set; }
        public int LoadWeight { get; set; }
        public int BinMeatWeight { get; set; }
        public decimal? Turnout { get; set; }
        public string TurnoutFormatted { get { return Turnout.HasValue ? Turnout.Value.ToString("P2") : "N/A"; } }
    }

    /// <summary>
    /// A huller's run settings for a crop year; TurnoutType 3 is clean turnout.
    /// </summary>
    public class RunSetting
    {
        public int TurnoutType { get; set; }
    }
}
