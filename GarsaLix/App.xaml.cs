/*
 * Starts the Xamarin.Forms app with AppShell as its main page and stores the app version in
 * Globals. It also keeps Globals.IsAppInForeground true on start and resume and false on sleep.
 */
using GarsaLix.MockData;
using GarsaLix.Services;
using GarsaLix.Views;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace GarsaLix
{
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();

            MainPage = new AppShell();
            Globals.AppVersion = AppInfo.VersionString;
        }

        protected override void OnStart()
        {
            Globals.IsAppInForeground = true;
        }

        protected override void OnSleep()
        {
            Globals.IsAppInForeground = false;
        }

        protected override void OnResume()
        {
            Globals.IsAppInForeground = true;
        }
    }
}
