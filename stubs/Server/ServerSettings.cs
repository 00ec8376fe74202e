// Stand-in for the maker's servers: the settings of the server stand-in. Read from the environment
// by the command line; tests make one and may change it while the server runs.
namespace GarsaLix.Server
{
    public class ServerSettings
    {
        /// <summary>Lifetime of an auth token (AUTH_TOKEN_SECONDS).</summary>
        public int AuthTokenSeconds { get; set; } = 3600;

        /// <summary>Answer of GetAppMinimumVersion (MIN_APP_VERSION); an app below it is offered an update.</summary>
        public string MinAppVersion { get; set; } = "1.0";

        /// <summary>Answer of GetPortalStatus (PORTAL_UP).</summary>
        public bool PortalUp { get; set; } = true;

        /// <summary>Hullers whose portal is down; null takes them from the seed.</summary>
        public HashSet<int> HullersDown { get; set; }

        /// <summary>Handlers under maintenance; null takes them from the seed.</summary>
        public HashSet<int> HandlersUnderMaintenance { get; set; }

        public static ServerSettings FromEnvironment()
        {
            var settings = new ServerSettings();
            if (int.TryParse(Environment.GetEnvironmentVariable("AUTH_TOKEN_SECONDS"), out var seconds))
                settings.AuthTokenSeconds = seconds;
            settings.MinAppVersion = Environment.GetEnvironmentVariable("MIN_APP_VERSION") ?? settings.MinAppVersion;
            if (bool.TryParse(Environment.GetEnvironmentVariable("PORTAL_UP"), out var up))
                settings.PortalUp = up;
            return settings;
        }
    }
}
