namespace MIVETIX.DataModels.Read
{
    /// <summary>
    /// An error report sent by the app, with where it happened and on which device.
    /// </summary>
    public class ErrorLog
    {
        public string AppVersion { get; set; }
        public string DeviceUniqueID { get; set; }
        public string UserName { get; set; }
        public int HullerID { get; set; }
        public int HandlerID { get; set; }
        public int CropYear { get; set; }
        public string CallerMemberName { get; set; }
        public int CallerLineNumber { get; set; }
        public string CallerFilePath { get; set; }
        public string Details { get; set; }
        public string DeviceModel { get; set; }
        public string Manufacturer { get; set; }
        public string OSVersion { get; set; }
        public string Platform { get; set; }
    }
}
