/*
 * Shows a toast message through the platform IMessage service resolved from DependencyService.
 */
using GarsaLix.Services;
using Xamarin.Forms;

namespace GarsaLix.Services
{
    public static class ShowNotify
    {
        public static void DisplayToast(string message)
        {
            DependencyService.Get<IMessage>().DisplayToast(message);
        }
    }
}
