/*
 * Declares asynchronous logins: a new-device login takes credentials and a numeric device type,
 * while the existing-device and legacy logins take the device's string unique ID.
 */
using MIVETIX.DataModels.Read;
using System.Threading.Tasks;

namespace MIVETIX.Api.General
{
	public interface ILoginModule : IApiAgreement
	{
		Task<UserLogin> NewDeviceLogin(string username, string password, int deviceType, DeviceInfo deviceInfo);
		Task<string> ExistingDeviceLogin(string username, string password, string deviceUniqueID, DeviceInfo deviceInfo);
		/// <summary>
		/// Takes a device unique ID plus a refresh token and returns a string token.
		/// </summary>
		Task<string> RequestAuthToken(string deviceUniqueID, string refreshToken);
		Task<string> GetUserFullName(string refreshToken);
		Task<UserLogin> LegacyLogin(string username, string password, string deviceUniqueID);
	}
}
