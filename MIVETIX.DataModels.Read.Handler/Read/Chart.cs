namespace MIVETIX.DataModels.Read
{
    /// <summary>
    /// One slice of a chart: a variety or a product and its share of the total.
    /// </summary>
    public class Chart
    {
        public string Variety { get; set; }
        public string Product { get; set; }
        public decimal Value { get; set; }
    }
}
