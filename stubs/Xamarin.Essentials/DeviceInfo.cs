// Stand-in for Xamarin.Essentials.DeviceInfo and DevicePlatform (Android): a plain Android 13 phone.
using System;

namespace Xamarin.Essentials
{
    /// <summary>
    /// These are fixed values; Xamarin.Essentials reads them from the running device.
    /// </summary>
    public static class DeviceInfo
    {
        public static string Model => "Pixel 6";

        public static string Manufacturer => "Google";

        public static string Name => "Pixel 6";

        public static string VersionString => "13";

        public static Version Version => new Version(13, 0);

        public static DevicePlatform Platform => DevicePlatform.Android;
    }

    public readonly struct DevicePlatform : IEquatable<DevicePlatform>
    {
        readonly string devicePlatform;

        DevicePlatform(string devicePlatform)
        {
            this.devicePlatform = devicePlatform;
        }

        /// <summary>
        /// Only Android and iOS exist here; Xamarin.Essentials defines more, such as UWP and
        /// Unknown.
        /// </summary>
        public static DevicePlatform Android { get; } = new DevicePlatform("Android");

        public static DevicePlatform iOS { get; } = new DevicePlatform("iOS");

        public bool Equals(DevicePlatform other) => devicePlatform == other.devicePlatform;

        public override bool Equals(object obj) => obj is DevicePlatform other && Equals(other);

        public override int GetHashCode() => devicePlatform == null ? 0 : devicePlatform.GetHashCode();

        public override string ToString() => devicePlatform ?? string.Empty;

        public static bool operator ==(DevicePlatform left, DevicePlatform right) => left.Equals(right);

        public static bool operator !=(DevicePlatform left, DevicePlatform right) => !left.Equals(right);
    }
}
