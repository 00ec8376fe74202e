// Stand-in for the maker's servers: the MIVETIX API's General area (Status, Device, ErrorLog,
// Login, User), as the app's module interfaces name them.
using MIVETIX.Api;
using MIVETIX.Api.General;
using MIVETIX.DataModels.Read;

namespace GarsaLix.Server
{
    /// <summary>
    /// The MIVETIX API's modules for one request; user is the auth token's user (null on the calls
    /// that need no token).
    /// </summary>
    public partial class ApiModules : IStatusModule, IDeviceModule, IErrorLogModule, ILoginModule, IUserModule
    {
        readonly ServerHost host;
        readonly SeedUser user;

        public ApiModules(ServerHost host, SeedUser user)
        {
            this.host = host;
            this.user = user;
        }

        SeedData Data => host.State.Data;

        #region Status

        public Task<bool> GetPortalStatus() => Task.FromResult(host.Settings.PortalUp);

        /// <summary>True while the huller's portal is up.</summary>
        public Task<bool> GetHullerMaintenanceStatus(int hullerID) =>
            Task.FromResult(Data.Hullers.Any(h => h.HullerID == hullerID) && !host.Settings.HullersDown.Contains(hullerID));

        /// <summary>True while the handler is under maintenance.</summary>
        public Task<bool> GetHandlerMaintenanceStatus(int handlerID) =>
            Task.FromResult(host.Settings.HandlersUnderMaintenance.Contains(handlerID));

        #endregion

        #region Device

        public Task<string> CreateNewDevice(int deviceType, DeviceInfo newDevice, int userID)
        {
            if (!Data.Users.Any(u => u.UserID == userID))
                throw new ApiError(404, "Unknown user");
            return Task.FromResult(RegisterDevice(null, userID, deviceType, newDevice).DeviceUniqueID);
        }

        public Task UpdateDeviceInfo(string deviceUniqueID, DeviceInfo device, int? growerOnlineID = null)
        {
            var record = Device(deviceUniqueID);
            record.Info = device;
            record.GrowerOnlineID = growerOnlineID;
            return Task.CompletedTask;
        }

        public Task<NotificationsSetting> GetNotificationSettings(string deviceUniqueID) =>
            Task.FromResult(Device(deviceUniqueID).NotificationsSetting);

        public Task SaveNotificationSettings(string deviceUniqueID, NotificationsSetting notificationsSetting)
        {
            Device(deviceUniqueID).NotificationsSetting = notificationsSetting;
            return Task.CompletedTask;
        }

        public Task<string> GetAppMinimumVersion(int id) => Task.FromResult(host.Settings.MinAppVersion);

        DeviceRecord Device(string deviceUniqueID) =>
            deviceUniqueID != null && host.State.Devices.TryGetValue(deviceUniqueID, out var record) ? record : throw new ApiError(404, "Unknown device");

        /// <summary>Registers a device (under the given ID, or a new one) for the user with a new refresh token.</summary>
        DeviceRecord RegisterDevice(string deviceUniqueID, int userID, int deviceType, DeviceInfo info)
        {
            deviceUniqueID = string.IsNullOrEmpty(deviceUniqueID) ? Guid.NewGuid().ToString() : deviceUniqueID;
            var record = host.State.Devices.GetOrAdd(deviceUniqueID, id => new DeviceRecord
            {
                DeviceUniqueID = id,
                DeviceType = deviceType,
                NotificationsSetting = host.NewNotificationsSetting()
            });
            record.UserID = userID;
            record.Info = info ?? record.Info;
            record.RefreshToken = host.IssueRefreshToken(userID, deviceUniqueID);
            return record;
        }

        #endregion

        #region ErrorLog

        public Task<bool> LogError(ErrorLog log)
        {
            host.State.ErrorLogs.Enqueue(log);
            var details = log.Details ?? "";
            Console.WriteLine($"LogError: {log.UserName} {log.CallerMemberName} ({Path.GetFileName(log.CallerFilePath ?? "")}:{log.CallerLineNumber}) {details.Substring(0, Math.Min(details.Length, 300))}");
            return Task.FromResult(true);
        }

        #endregion

        #region Login

        SeedUser CheckLogin(string username, string password) =>
            Data.Users.FirstOrDefault(u => string.Equals(u.UserName, username, StringComparison.OrdinalIgnoreCase) && u.Password == password)
            ?? throw new ApiError(401, "Invalid username or password");

        public Task<UserLogin> NewDeviceLogin(string username, string password, int deviceType, DeviceInfo deviceInfo)
        {
            var device = RegisterDevice(null, CheckLogin(username, password).UserID, deviceType, deviceInfo);
            return Task.FromResult(new UserLogin { RefreshToken = device.RefreshToken, DeviceUniqueID = device.DeviceUniqueID, NotificationToken = device.Info?.Token });
        }

        public Task<string> ExistingDeviceLogin(string username, string password, string deviceUniqueID, DeviceInfo deviceInfo)
        {
            var login = CheckLogin(username, password);
            return Task.FromResult(RegisterDevice(deviceUniqueID, login.UserID, 0, deviceInfo).RefreshToken);
        }

        /// <summary>The old app's device ID is taken over, a new one is made when it has none.</summary>
        public Task<UserLogin> LegacyLogin(string username, string password, string deviceUniqueID)
        {
            var device = RegisterDevice(deviceUniqueID, CheckLogin(username, password).UserID, 0, null);
            return Task.FromResult(new UserLogin { RefreshToken = device.RefreshToken, DeviceUniqueID = device.DeviceUniqueID, NotificationToken = device.Info?.Token ?? "" });
        }

        public Task<string> RequestAuthToken(string deviceUniqueID, string refreshToken)
        {
            var device = host.DeviceOfRefreshToken(refreshToken);
            if (device == null || device.DeviceUniqueID != deviceUniqueID)
                throw new ApiError(403, "Invalid refresh token");
            return Task.FromResult(host.IssueAuthToken(device));
        }

        public Task<string> GetUserFullName(string refreshToken)
        {
            var device = host.DeviceOfRefreshToken(refreshToken) ?? throw new ApiError(403, "Invalid refresh token");
            return Task.FromResult(Data.Users.First(u => u.UserID == device.UserID).FullName);
        }

        #endregion

        #region User

        public Task<IEnumerable<UserGrowerWebLink>> GetUserAllHullerOnlineLinks(ApiRequestContext context, int? userID = null) =>
            Task.FromResult<IEnumerable<UserGrowerWebLink>>(user.HullerGrowers
                .Where(l => (userID == null || l.UserID == userID) && (context?.HullerID == null || context.HullerID == 0 || l.HullerID == context.HullerID))
                .ToList());

        /// <summary>The user's hullers, one row per huller and crop year.</summary>
        public Task<IEnumerable<HullerInformation>> GetAllHullers(ApiRequestContext context) => Task.FromResult(HullerRows(null));

        #endregion
    }
}
