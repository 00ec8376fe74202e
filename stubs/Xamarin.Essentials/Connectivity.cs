// Stand-in for Xamarin.Essentials.Connectivity and NetworkAccess (Android): Internet, or None when
// the device setting says there is no network.
namespace Xamarin.Essentials
{
    public static class Connectivity
    {
        public static NetworkAccess NetworkAccess
            => StandIn.DeviceState.NetworkAvailable ? NetworkAccess.Internet : NetworkAccess.None;
    }

    public enum NetworkAccess
    {
        Unknown = 0,
        None = 1,
        Local = 2,
        ConstrainedInternet = 3,
        Internet = 4,
    }
}
