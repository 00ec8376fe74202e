using System.Collections.Generic;

namespace MIVETIX.DataModels.Read
{
    /// <summary>
    /// A grower's menu at a huller: each entry (Loads, Runs, Media, Reports) with its count, and
    /// the weights by variety that the charts show.
    /// </summary>
    public class GrowerMenu
    {
        public List<KeyValuePair<string, int>> MenusWithCount { get; set; }
        public Dictionary<string, int> VarietiesByLoadWeight { get; set; }
        public Dictionary<string, int> VarieitiesByMeatWeight { get; set; }
    }
}
