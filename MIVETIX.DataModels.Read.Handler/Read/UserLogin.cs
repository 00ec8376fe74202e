namespace MIVETIX.DataModels.Read
{
    /// <summary>
    /// What a login hands back to a device: its refresh token, its unique id and the push token
    /// the server holds for it.
    /// </summary>
    public class UserLogin
    {
        public string RefreshToken { get; set; }
        public string DeviceUniqueID { get; set; }
        public string NotificationToken { get; set; }
    }
}
