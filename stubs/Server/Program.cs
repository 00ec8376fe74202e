// Stand-in for the maker's servers: runs the server stand-in alone, on the port SERVER_PORT
// (default 5080), with the settings of the environment (see ServerSettings), until Ctrl+C.
namespace GarsaLix.Server
{
    public static class Program
    {
        public static void Main()
        {
            var port = int.TryParse(Environment.GetEnvironmentVariable("SERVER_PORT"), out var p) ? p : 5080;
            var host = ServerHost.Start(port, ServerSettings.FromEnvironment());
            Console.WriteLine($"MIVETIX_API_URL={host.ApiUrl}");
            Console.WriteLine($"MIVETIX_HANDLER_API_URL={host.HandlerApiUrl}");
            Console.WriteLine("Server stand-in running; Ctrl+C stops it.");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
