/*
 * Contract for showing a short toast message to the user.
 */
namespace GarsaLix.Services
{
    public interface IMessage
    {
        void DisplayToast(string message);
    }
}
