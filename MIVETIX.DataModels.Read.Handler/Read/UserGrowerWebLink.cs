namespace MIVETIX.DataModels.Read
{
    /// <summary>
    /// Link between a user and a grower at one huller's online portal.
    /// </summary>
    public class UserGrowerWebLink
    {
        public int UserID { get; set; }
        public int HullerID { get; set; }
        public int GrowerID { get; set; }
    }
}
