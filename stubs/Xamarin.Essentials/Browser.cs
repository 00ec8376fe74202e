// Stand-in for Xamarin.Essentials.Browser, BrowserLaunchMode and Launcher (Android): an opened URL
// appears under the device's screen as "OPEN <url>".
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Browser
    {
        public static Task OpenAsync(string uri, BrowserLaunchMode launchMode)
        {
            StandIn.DeviceState.Show("OPEN " + uri);
            return Task.CompletedTask;
        }
    }

    public enum BrowserLaunchMode
    {
        SystemPreferred = 0,
        External = 1,
    }

    public static class Launcher
    {
        public static Task OpenAsync(Uri uri)
        {
            StandIn.DeviceState.Show("OPEN " + uri.OriginalString);
            return Task.CompletedTask;
        }
    }
}
