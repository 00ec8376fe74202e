namespace MIVETIX.DataModels.Read
{
    /// <summary>
    /// A device as the server records it: its push token, its name and its OS version.
    /// </summary>
    public class DeviceInfo
    {
        public string Token { get; set; }
        public string Description { get; set; }
        public string OS { get; set; }
    }
}
