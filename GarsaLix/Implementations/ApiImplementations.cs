/*
 * Exposes the Huller, Handler and General API interfaces as client-side modules, and every method
 * hands its arguments to the PerformRequest routine inherited from ApiProvider.BaseApiModule. Each
 * method builds a fresh list of ApiParameter name/value pairs in the order its arguments are
 * declared. It then awaits PerformRequest with a route string made of area, module and method
 * names. Methods that return a value use the generic overload, and the two that return a plain
 * Task use the non-generic one. None of these classes declares fields, so any shared state lives
 * in the base class.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using static GarsaLix.ApiProvider;
using MIVETIX.Api;
using MIVETIX.Api.General;
using MIVETIX.DataModels.Read;
using MIVETIX.DataModels.Read.Handler;
using MIVETIX.Api.Huller;
using MIVETIX.Api.Handler;
using Newtonsoft.Json;
using BriteLor;

namespace GarsaLix.Implementations
{
    #region Huller
    /// <summary>
    /// EditorBrowsable(Never) keeps this type out of code-completion lists in projects that
    /// reference the assembly. It does not limit access at run time, so the interfaces it
    /// implements are the visible surface.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IRunModule_impl : ApiProvider.BaseApiModule, MIVETIX.Api.Huller.IRunModule, MIVETIX.Api.IApiAgreement
    {
        /// <summary>
        /// The names "context" and "growerID" are plain strings that the compiler does not tie to
        /// the C# parameters. Renaming a parameter leaves the request unchanged, while editing a
        /// string changes what is sent.
        /// </summary>
        public async Task<IEnumerable<Run>> GetRuns(ApiRequestContext context, int growerID)
        {
            var parameters = new List<ApiParameter>();
            parameters.Add(new ApiParameter { ParameterName = "context", ParameterValue = context });
            parameters.Add(new ApiParameter { ParameterName = "growerID", ParameterValue = growerID });
            // The type argument sets the result type of the awaited call. The route string follows
            // the same Area/Module/Method pattern as every other call in this file.
            return await PerformRequest<IEnumerable<Run>>("Huller/Run/GetRuns",parameters);
        }

        /// <summary>
        /// The only value passed is the request context, so the route itself decides which setting
        /// is wanted.
        /// </summary>
        public async Task<RunSetting> GetRunSetting(ApiRequestContext context)
        {
            var parameters = new List<ApiParameter>();
            parameters.Add(new ApiParameter { ParameterName = "context", ParameterValue = context });
            return await PerformRequest<RunSetting>("Huller/Run/GetRunSetting",parameters);
        }
    }
    /// <summary>
    /// Same pattern as the run module: one method, one route, and no fields of its own.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IHandlerInformationModule_impl : ApiProvider.BaseApiModule, MIVETIX.Api.Handler.IHandlerInformationModule, MIVETIX.Api.IApiAgreement
    {
        /// <summary>
        /// The grower is not passed as an argument here. Only the context is sent, so whatever
        /// identifies the grower must travel inside it.
        /// </summary>
        public async Task<IEnumerable<HandlerInformation>> GetHandlersByGrower(ApiRequestContext context)
        {
            var parameters = new List<ApiParameter>();
            parameters.Add(new ApiParameter { ParameterName = "context", ParameterValue = context });
            return await PerformRequest<IEnumerable<HandlerInformation>>("Handler/HandlerInformation/GetHandlersByGrower",parameters);
        }
    }
    #endregion
    #region General
    /// <summary>
    /// Covers device registration, device updates, notification settings and the minimum app
    /// version, each mapped to a route under General/Device.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IDeviceModule_impl : ApiProvider.BaseApiModule, MIVETIX.Api.General.IDeviceModule, MIVETIX.Api.IApiAgreement
    {
        /// <summary>
        /// The result is typed as a string. UpdateDeviceInfo, GetNotificationSettings and
        /// SaveNotificationSettings all take a string deviceUniqueID, which is the form later calls
        /// use to refer to a device.
        /// </summary>
        public async Task<string> CreateNewDevice(int deviceType, DeviceInfo newDevice, int userID)
        {
            var parameters = new List<ApiParameter>();
            parameters.Add(new ApiParameter { ParameterName = "deviceType", ParameterValue = deviceType });
            parameters.Add(new ApiParameter { ParameterName = "newDevice", ParameterValue = newDevice });
            parameters.Add(new ApiParameter { ParameterName = "userID", ParameterValue = userID });
            return await PerformRequest<string>("General/Device/CreateNewDevice",parameters);
        }
        /// <summary>
        /// Returns a plain Task, so it uses the non-generic PerformRequest and gives the caller
        /// nothing beyond completion or failure.
        /// </summary>
        public async Task UpdateDeviceInfo(string deviceUniqueID, DeviceInfo device, int? growerOnlineID)
        {
            var parameters = new List<ApiParameter>();
            parameters.Add(new ApiParameter { ParameterName = "deviceUniqueID", ParameterValue = deviceUniqueID });
            parameters.Add(new ApiParameter { ParameterName = "device", ParameterValue = device });
            // growerOnlineID is an int? and is added without a null check, so a null value is put
            // in the list as it stands.
            parameters.Add(new ApiParameter { ParameterName = "growerOnlineID", ParameterValue = growerOnlineID });
            await PerformRequest("General/Device/UpdateDeviceInfo",parameters);
        }
        public async Task<NotificationsSetting> GetNotificationSettings(string deviceUniqueID)
        {
            var parameters = new List<ApiParameter>();
            parameters.Add(new ApiParameter { ParameterName = "deviceUniqueID", ParameterValue = deviceUniqueID });
            return await PerformRequest<NotificationsSetting>("General/Device/GetNotificationSettings",parameters);
        }
        /// <summary>
        /// Pairs with GetNotificationSettings: both use the same deviceUniqueID key, and the object
        /// read from one is the type this one sends back.
        /// </summary>
        public async Task SaveNotificationSettings(string deviceUniqueID, NotificationsSetting notificationsSetting)
        {
            var parameters = new List<ApiParameter>();
            parameters.Add(new ApiParameter { ParameterName = "deviceUniqueID", ParameterValue = deviceUniqueID });
            parameters.Add(new ApiParameter { ParameterName = "notificationsSetting", ParameterValue = notificationsSetting });
            await PerformRequest("General/Device/SaveNotificationSettings",parameters);
        }
        /// <summary>
        /// The single int goes out under the name "id" rather than a more specific name. The
        /// strings must stay in step with the route's own naming by hand.
        /// </summary>
        public async Task<string> GetAppMinimumVersion(int id)
        {
            var parameters = new List<ApiParameter>();
            parameters.Add(new ApiParameter { ParameterName = "id", ParameterValue = id });
            return await PerformRequest<string>("General/Device/GetAppMinimumVersion",parameters);
        }
    }
    /// <summary>
    /// A single call whose boolean result comes straight from PerformRequest; this code does not
    /// check it.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IErrorLogModule_impl : ApiProvider.BaseApiModule, MIVETIX.Api.General.IErrorLogModule, MIVETIX.Api.IApiAgreement
    {
        public async Task<bool> LogError(ErrorLog log)
        {
            var parameters = new List<ApiParameter>();
            parameters.Add(new ApiParameter { ParameterName = "log", ParameterValue = log });
            return await PerformRequest<bool>("General/ErrorLog/LogError",parameters);
        }
    }
    /// <summary>
    /// Each login variant sends credentials together with device details, and the kind of device
    /// identifier differs between variants.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ILoginModule_impl : ApiProvider.BaseApiModule, MIVETIX.Api.General.ILoginModule, MIVETIX.Api.IApiAgreement
    {
        /// <summary>
        /// This call takes a deviceType plus DeviceInfo and gets back a UserLogin object, while
        /// ExistingDeviceLogin takes a deviceUniqueID and returns only a string.
        /// </summary>
        public async Task<UserLogin> NewDeviceLogin(string username, string password, int deviceType, DeviceInfo deviceInfo)
        {
            var parameters = new List<ApiParameter>();
            parameters.Add(new ApiParameter { ParameterName = "username", ParameterValue = username });
            parameters.Add(new ApiParameter { ParameterName = "password", ParameterValue = password });
            parameters.Add(new ApiParameter { ParameterName = "deviceType", ParameterValue = deviceType });
            parameters.Add(new ApiParameter { ParameterName = "deviceInfo", ParameterValue = deviceInfo });
            return await PerformRequest<UserLogin>("General/Login/NewDeviceLogin",parameters);
        }
        public async Task<string> ExistingDeviceLogin(string username, string password, string deviceUniqueID, DeviceInfo deviceInfo)
        {
            var parameters = new List<ApiParameter>();
            parameters.Add(new ApiParameter { ParameterName = "username", ParameterValue = username });
            parameters.Add(new ApiParameter { ParameterName = "password", ParameterValue = password });
            parameters.Add(new ApiParameter { ParameterName = "deviceUniqueID", ParameterValue = deviceUniqueID });
            parameters.Add(new ApiParameter { ParameterName = "deviceInfo", ParameterValue = deviceInfo });
            return await PerformRequest<string>("General/Login/ExistingDeviceLogin",parameters);
        }
        /// <summary>
        /// Sends the device identifier together with the refresh token, so a token is always
        /// requested for one particular device.
        /// </summary>
        public async Task<string> RequestAuthToken(string deviceUniqueID, string refreshToken)
        {
            var parameters = new List<ApiParameter>();
            parameters.Add(new ApiParameter { ParameterName = "deviceUniqueID", ParameterValue = deviceUniqueID });
            parameters.Add(new ApiParameter { ParameterName = "refreshToken", ParameterValue = refreshToken });
            return await PerformRequest<string>("General/Login/RequestAuthToken",parameters);
        }
        /// <summary>
        /// Only the refresh token is sent, so it is the sole key used to find the user.
        /// </summary>
        public async Task<string> GetUserFullName(string refreshToken)
        {
            var parameters = new List<ApiParameter>();
            parameters.Add(new ApiParameter { ParameterName = "refreshToken", ParameterValue = refreshToken });
            return await PerformRequest<string>("General/Login/GetUserFullName",parameters);
        }
        /// <summary>
        /// Unlike NewDeviceLogin, this one takes an existing deviceUniqueID and no DeviceInfo, yet
        /// it returns the same UserLogin type.
        /// </summary>
        public async Task<UserLogin> LegacyLogin(string username, string password, string deviceUniqueID)
        {
            var parameters = new List<ApiParameter>();
            parameters.Add(new ApiParameter { ParameterName = "username", ParameterValue = username });
            parameters.Add(new ApiParameter { ParameterName = "password", ParameterValue = password });
            parameters.Add(new ApiParameter { ParameterName = "deviceUniqueID", ParameterValue = deviceUniqueID });
            return await PerformRequest<UserLogin>("General/Login/LegacyLogin",parameters);
        }
    }
    /// <summary>
    /// The three status checks all return bool. Two of them take an int identifier for a huller or
    /// a handler.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IStatusModule_impl : ApiProvider.BaseApiModule, MIVETIX.Api.General.IStatusModule, MIVETIX.Api.IApiAgreement
    {
        public async Task<bool> GetPortalStatus()
        {
            // The list stays empty because the method takes no arguments, yet it is still passed,
            // as every other call here does.
            var parameters = new List<ApiParameter>();
            return await PerformRequest<bool>("General/Status/GetPortalStatus",parameters);
        }
        /// <summary>
        /// Differs from GetHandlerMaintenanceStatus only in the parameter name and route. Mixing up
        /// the two routes would quietly query the wrong kind of site.
        /// </summary>
        public async Task<bool> GetHullerMaintenanceStatus(int hullerID)
        {
            var parameters = new List<ApiParameter>();
            parameters.Add(new ApiParameter { ParameterName = "hullerID", ParameterValue = hullerID });
            return await PerformRequest<bool>("General/Status/GetHullerMaintenanceStatus",parameters);
        }
        public async Task<bool> GetHandlerMaintenanceStatus(int handlerID)
        {
            var parameters = new List<ApiParameter>();
            parameters.Add(new ApiParameter { ParameterName = "handlerID", ParameterValue = handlerID });
            return await PerformRequest<bool>("General/Status/GetHandlerMaintenanceStatus",parameters);
        }
    }
    /// <summary>
    /// Both methods send the request context first, ahead of any other arguments, as the Huller and
    /// Handler modules do.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IUserModule_impl : ApiProvider.BaseApiModule, MIVETIX.Api.General.IUserModule, MIVETIX.Api.IApiAgreement
    {
        /// <summary>
        /// userID is an int? and is added even when null, so the parameter is always present in the
        /// list, with a null value in that case.
        /// </summary>
        public async Task<IEnumerable<UserGrowerWebLink>> GetUserAllHullerOnlineLinks(ApiRequestContext context, int? userID)
        {
            var parameters = new List<ApiParameter>();
            parameters.Add(new ApiParameter { ParameterName = "context", ParameterValue = context });
            parameters.Add(new ApiParameter { ParameterName = "userID", ParameterValue = userID });
            return await PerformRequest<IEnumerable<UserGrowerWebLink>>("General/User/GetUserAllHullerOnlineLinks",parameters);
        }
        public async Task<IEnumerable<HullerInformation>> GetAllHullers(ApiRequestContext context)
        {
            var parameters = new List<ApiParameter>();
            parameters.Add(new ApiParameter { ParameterName = "context", ParameterValue = context });
            return await PerformRequest<IEnumerable<HullerInformation>>("General/User/GetAllHullers",parameters);
        }
    }
    #endregion
}
