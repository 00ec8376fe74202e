/*
 * Adds a grower label and an optional field ID and name to ContractTerm.
 */
namespace MIVETIX.DataModels.Read.Handler
{
    public class SpotContractTerm : ContractTerm
    {
        public string Grower { get; set; }
        public int? FieldID { get; set; }
        public string Field { get; set; }
    }
}
