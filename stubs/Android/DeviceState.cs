// Stand-in: the state of the stand-in Android device (not part of Android's API). The device
// program (stubs/Device) sets it before it starts the app; the Android and Xamarin.Essentials
// stand-ins read it and append what the user would see outside the app's pages (toasts, URLs
// opened, prints made), which the device prints under the screen.
using System;
using System.Collections.Generic;
using System.IO;

namespace StandIn
{
    public static class DeviceState
    {
        /// <summary>The device's data folder (SharedPreferences, secure storage, prints).</summary>
        public static string DataDir { get; set; } = Path.Combine(Directory.GetCurrentDirectory(), ".device");

        /// <summary>False when the device setting says there is no network.</summary>
        public static bool NetworkAvailable { get; set; } = true;

        /// <summary>False when the user has blocked the app's notifications in the OS settings.</summary>
        public static bool NotificationsAllowed { get; set; } = true;

        static readonly List<string> events = new List<string>();

        /// <summary>Adds a line such as "TOAST text", "OPEN url" or "PRINTED path" to show under the screen.</summary>
        public static void Show(string line)
        {
            lock (events) events.Add(line);
        }

        /// <summary>Takes the lines shown since the last call.</summary>
        public static IList<string> TakeShown()
        {
            lock (events)
            {
                var shown = events.ToArray();
                events.Clear();
                return shown;
            }
        }

        public static string DataPath(params string[] parts)
        {
            var path = Path.Combine(DataDir, Path.Combine(parts));
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            return path;
        }
    }
}
