using GarsaLix.Services;
using Android.App;

[assembly: Xamarin.Forms.Dependency(typeof(GarsaLix.Droid.SystemFont))]
namespace GarsaLix.Droid
{
    public class SystemFont : ISystemFont
    {
        /// <summary>
        /// The user's font scale from the system settings (1 is the default size), which
        /// DataGridTextColumn turns into its cell font size.
        /// </summary>
        public float GetSystemFontSize()
        {
            return Application.Context.Resources.Configuration.FontScale;
        }
    }
}
