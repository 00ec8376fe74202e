using System;
using System.Collections.Generic;

namespace MIVETIX.DataModels.Read
{
    /// <summary>
    /// A device's notification settings: the master switch, the quiet-hours window and one entry
    /// per notification type.
    /// </summary>
    public class NotificationsSetting
    {
        public bool NotificationsEnabled { get; set; }
        public IEnumerable<NotificationType> Notifications { get; set; }
        public TimeSpan StartTime { get; set; }
        public TimeSpan EndTime { get; set; }
    }

    /// <summary>
    /// One kind of notification (ID 1 = load weighed, 2 = run weighed) and whether the device gets it.
    /// </summary>
    public class NotificationType
    {
        public int ID { get; set; }
        public string Description { get; set; }
        public bool NotificationEnabled { get; set; }
    }
}
