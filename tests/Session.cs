using System;
using System.IO;
using GarsaLix.Device;
using GarsaLix.Server;
using StandIn;
using Xunit;

// Xamarin.Forms and the stand-in device keep static state: one app runs at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GarsaLix.Tests
{
    /// <summary>
    /// One run of the app as a user has it: the server stand-in on a free loopback port, a fresh
    /// device data folder, and the device started on them, driven with the device's commands.
    /// </summary>
    public sealed class Session : IDisposable
    {
        public ServerHost Server { get; }
        public PhoneDevice Device { get; private set; }
        public string DataDir { get; }

        public Session(ServerSettings settings = null)
        {
            Server = ServerHost.Start(0, settings);
            Environment.SetEnvironmentVariable("MIVETIX_API_URL", Server.ApiUrl);
            Environment.SetEnvironmentVariable("MIVETIX_HANDLER_API_URL", Server.HandlerApiUrl);
            DataDir = Path.Combine(Path.GetTempPath(), "garsalix-device-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(DataDir);
            DeviceState.DataDir = DataDir;
            DeviceState.NetworkAvailable = true;
            DeviceState.NotificationsAllowed = true;
        }

        /// <summary>Starts (or restarts) the app on this session's device and returns its first screen.</summary>
        public string Start()
        {
            Device = PhoneDevice.Start();
            return Device.Screen();
        }

        public string Run(string command) => Device.Run(command);

        /// <summary>Runs the commands in turn; each must succeed. Returns the last screen.</summary>
        public string Do(params string[] commands)
        {
            string screen = null;
            foreach (var command in commands)
            {
                screen = Device.Run(command);
                Assert.False(screen.StartsWith("FAILED: "), screen);
            }
            return screen;
        }

        /// <summary>Starts the app and logs in as the seed user with "Remember me" on, up to Home.</summary>
        public string LogIn()
        {
            Start();
            return Do("wait Login", "type Username grower", "type Password almond", "tap Login",
                "wait Enable Notifications?", "tap NO", "wait Maria Alvarez");
        }

        public void Dispose()
        {
            Device?.Quit();
            Server.Dispose();
            try { Directory.Delete(DataDir, true); } catch (IOException) { }
        }
    }
}
