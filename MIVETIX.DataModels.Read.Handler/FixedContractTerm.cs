/*
 * Adds a grower label, an optional field ID and name, ounce-count bounds and a fulfilled flag to
 * ContractTerm, inheriting its display properties.
 */
namespace MIVETIX.DataModels.Read.Handler
{
    public class FixedContractTerm : ContractTerm
    {
        public string Grower { get; set; }
        public int? FieldID { get; set; }
        public string Field { get; set; }
        public decimal OunceCountMinimum { get; set; }
        public decimal OunceCountMaximum { get; set; }
        public bool IsFulfilled { get; set; }
    }
}
