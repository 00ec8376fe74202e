using System;

namespace MIVETIX.DataModels.Read
{
    /// <summary>
    /// One event on a grower's account (NotificationType 1 = load weighed, 2 = run weighed).
    /// </summary>
    public class RecentActivity
    {
        public int NotificationType { get; set; }
        public int LocalGrowerID { get; set; }
        public int HullerID { get; set; }
        public string GrowerName { get; set; }
        public string ActivityTitle { get; set; }
        public string ActivityBody { get; set; }
        public DateTime ActivityDateTime { get; set; }
    }
}
