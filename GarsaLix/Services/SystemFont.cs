/*
 * Reads the system font size from the platform ISystemFont service via DependencyService.
 */
using Xamarin.Forms;
using GarsaLix.Services;

namespace GarsaLix.Services
{
    public static class SystemFont
    {
        public static float GetSystemFontSize()
        {
            return DependencyService.Get<ISystemFont>().GetSystemFontSize();
        }
    }
}
