/*
 * Declares asynchronous device operations: creation takes a numeric device type and user ID, while
 * the update and notification calls address a device by its string unique ID.
 */
using MIVETIX.DataModels.Read;
using System.Threading.Tasks;

namespace MIVETIX.Api.General
{
	public interface IDeviceModule : IApiAgreement
	{
		Task<string> CreateNewDevice(int deviceType, DeviceInfo newDevice, int userID);
		Task UpdateDeviceInfo(string deviceUniqueID, DeviceInfo device, int? growerOnlineID = null);
		Task<NotificationsSetting> GetNotificationSettings(string deviceUniqueID);
		Task SaveNotificationSettings(string deviceUniqueID, NotificationsSetting notificationsSetting);
		Task<string> GetAppMinimumVersion(int id);
	}
}
