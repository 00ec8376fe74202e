// The stand-in device's console: applies the device settings from the environment, starts the app
// and runs the commands read from standard input, one a line, printing the screen after each.
using System;
using System.IO;
using GarsaLix.Device;
using StandIn;

DeviceState.DataDir = Path.GetFullPath(Environment.GetEnvironmentVariable("DEVICE_DATA_DIR") ?? ".device-data");
DeviceState.NetworkAvailable = Environment.GetEnvironmentVariable("DEVICE_NETWORK") != "none";
DeviceState.NotificationsAllowed = Environment.GetEnvironmentVariable("DEVICE_NOTIFICATIONS") != "blocked";
Directory.CreateDirectory(DeviceState.DataDir);

// What the app writes to the console goes to the log (Android's logcat), here standard error; the
// screen goes to standard output.
var screenOut = Console.Out;
Console.SetOut(Console.Error);

// Commands from a file or a pipe make a script run: a failed command ends it with exit code 1.
bool script = Console.IsInputRedirected;

var device = PhoneDevice.Start();
screenOut.Write(device.Screen());

string line;
while ((line = Console.ReadLine()) != null)
{
    if (string.IsNullOrWhiteSpace(line))
        continue;
    if (line.Trim() == "quit")
        break;
    screenOut.WriteLine();
    screenOut.WriteLine("> " + line.Trim());
    var screen = device.Run(line);
    screenOut.Write(screen);
    if (script && screen.StartsWith("FAILED: "))
    {
        device.Quit();
        return 1;
    }
}

device.Quit();
return 0;
