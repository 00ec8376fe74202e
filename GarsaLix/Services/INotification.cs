/*
 * Contract for checking whether notifications are enabled on the device.
 */
namespace GarsaLix.Services
{
    public interface INotification
    {
        bool CheckNotificationsEnabled();
    }
}
