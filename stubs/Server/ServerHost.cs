// Stand-in for the maker's servers: the MIVETIX API (POST {ApiUrl}/{Area}/{Module}/{Method},
// CryptoSecurity-encrypted JSON both ways) and the handler API (GET {HandlerApiUrl}/handler/{id}/...,
// plain JSON), on 127.0.0.1. Start it from the command line (Program) or in-process from tests.
using System.IdentityModel.Tokens.Jwt;
using System.Reflection;
using System.Security.Claims;
using System.Text;
using BriteLor.Utilities;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.IdentityModel.Tokens;
using MIVETIX.Api;
using MIVETIX.DataModels.Read;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GarsaLix.Server
{
    /// <summary>A failed call: its HTTP status and the message the app shows.</summary>
    public class ApiError : Exception
    {
        public ApiError(int status, string message) : base(message) { Status = status; }
        public int Status { get; }
    }

    public sealed class ServerHost : IDisposable
    {
        // The HMAC key of the auth and refresh tokens, this stand-in's own.
        static readonly SymmetricSecurityKey TokenKey = new SymmetricSecurityKey(Encoding.UTF8.GetBytes("GarsaLix server stand-in: auth token signing key"));

        // Callable without an auth token: the start checks and the login itself.
        static readonly string[] OpenEndpoints = { "General/Status/", "General/Login/", "General/ErrorLog/", "General/Device/GetAppMinimumVersion" };

        WebApplication app;

        public ServerSettings Settings { get; private set; }
        public ServerState State { get; } = new ServerState();
        public int Port { get; private set; }
        /// <summary>What MIVETIX_API_URL is set to: http://127.0.0.1:{port}/Api</summary>
        public string ApiUrl => $"http://127.0.0.1:{Port}/Api";
        /// <summary>What MIVETIX_HANDLER_API_URL is set to: http://127.0.0.1:{port}</summary>
        public string HandlerApiUrl => $"http://127.0.0.1:{Port}";

        /// <summary>Starts the server on 127.0.0.1:port (0: a free port) with the seed data.</summary>
        public static ServerHost Start(int port = 0, ServerSettings settings = null)
        {
            var host = new ServerHost { Settings = settings ?? new ServerSettings() };
            using (var seed = typeof(ServerHost).Assembly.GetManifestResourceStream("seed.json"))
            using (var reader = new StreamReader(seed))
                host.State.Data = JsonConvert.DeserializeObject<SeedData>(reader.ReadToEnd());
            host.Prepare();

            var builder = WebApplication.CreateSlimBuilder();
            builder.Logging.ClearProviders();
            builder.Services.AddSingleton<IHostLifetime, SignalsUntouched>();
            builder.WebHost.UseUrls($"http://127.0.0.1:{port}");
            host.app = builder.Build();
            host.app.MapPost("/Api/{area}/{module}/{method}", host.ApiRequest);
            new HandlerApi(host).Map(host.app);
            host.app.StartAsync().GetAwaiter().GetResult();

            var address = host.app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
            host.Port = new Uri(address).Port;
            return host;
        }

        public void Stop()
        {
            app?.StopAsync().GetAwaiter().GetResult();
            (app as IDisposable)?.Dispose();
            app = null;
        }

        public void Dispose() => Stop();

        /// <summary>Fills in what the seed leaves to be worked out.</summary>
        void Prepare()
        {
            var data = State.Data;
            Settings.HullersDown ??= data.Hullers.Where(h => !h.PortalUp).Select(h => h.HullerID).ToHashSet();
            Settings.HandlersUnderMaintenance ??= data.Handlers.Where(h => h.UnderMaintenance).Select(h => h.HandlerID).ToHashSet();
            foreach (var load in data.Hullers.SelectMany(h => h.Loads))
            {
                load.NetWeight = load.GrossWeight - load.TareWeight;
                load.IsPriorYear = load.CropYear != data.ProductionCropYear;
            }
            foreach (var run in data.Hullers.SelectMany(h => h.Runs))
                run.Turnout = run.LoadWeight == 0 ? (decimal?)null : Math.Round((decimal)run.BinMeatWeight / run.LoadWeight, 4);
            foreach (var shipment in data.Handlers.SelectMany(h => h.Shipments))
                shipment.ManifestCount = shipment.Manifests.Count;
        }

        #region Tokens

        public string IssueAuthToken(DeviceRecord device) =>
            WriteToken(DateTime.UtcNow.AddSeconds(Settings.AuthTokenSeconds), new Claim("user", device.UserID.ToString()), new Claim("device", device.DeviceUniqueID));

        /// <summary>
        /// A refresh token is signed too (no expiry), so that a restarted server still knows the
        /// ones it gave out; the device record decides whether it is still the device's.
        /// </summary>
        public string IssueRefreshToken(int userID, string deviceUniqueID) =>
            WriteToken(null, new Claim("user", userID.ToString()), new Claim("device", deviceUniqueID), new Claim("nonce", Guid.NewGuid().ToString()));

        static string WriteToken(DateTime? expires, params Claim[] claims) =>
            new JwtSecurityTokenHandler().WriteToken(new JwtSecurityToken(claims: claims, expires: expires, signingCredentials: new SigningCredentials(TokenKey, SecurityAlgorithms.HmacSha256)));

        static ClaimsPrincipal ReadToken(string token, bool withExpiry)
        {
            var parameters = new TokenValidationParameters
            {
                IssuerSigningKey = TokenKey, ValidateIssuer = false, ValidateAudience = false, ClockSkew = TimeSpan.Zero,
                ValidateLifetime = withExpiry, RequireExpirationTime = withExpiry
            };
            return new JwtSecurityTokenHandler { MapInboundClaims = false }.ValidateToken(token, parameters, out _);
        }

        /// <summary>
        /// The device a refresh token belongs to (its record made again when the server has none);
        /// null for a token this server did not sign or that the device no longer holds.
        /// </summary>
        public DeviceRecord DeviceOfRefreshToken(string refreshToken)
        {
            try
            {
                var principal = ReadToken(refreshToken, false);
                var record = State.Devices.GetOrAdd(principal.FindFirst("device").Value, id => new DeviceRecord
                {
                    DeviceUniqueID = id,
                    UserID = int.Parse(principal.FindFirst("user").Value),
                    RefreshToken = refreshToken,
                    NotificationsSetting = NewNotificationsSetting()
                });
                return record.RefreshToken == refreshToken ? record : null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public NotificationsSetting NewNotificationsSetting() => new NotificationsSetting
        {
            StartTime = new TimeSpan(6, 0, 0),
            EndTime = new TimeSpan(20, 0, 0),
            Notifications = State.Data.NotificationTypes.Select(t => new NotificationType { ID = t.ID, Description = t.Description }).ToList()
        };

        /// <summary>The user of the request's auth token; null with expired set when it has expired.</summary>
        public SeedUser Authenticate(HttpContext context, out bool expired)
        {
            expired = false;
            string token = context.Request.Headers["MIVETIX-Auth-Token"];
            if (string.IsNullOrEmpty(token))
                return null;
            try
            {
                var userID = int.Parse(ReadToken(token, true).FindFirst("user").Value);
                return State.Data.Users.FirstOrDefault(u => u.UserID == userID);
            }
            catch (SecurityTokenExpiredException)
            {
                expired = true;
            }
            catch (Exception)
            {
            }
            return null;
        }

        #endregion

        /// <summary>
        /// One MIVETIX API call: the body decrypts to a JSON object of the parameters by name; the
        /// method of the module interface named by the path runs on ApiModules; the result goes back
        /// encrypted (204 when there is none). A failure answers its status with its message
        /// encrypted; an expired auth token answers 401 "Authentication Expired".
        /// </summary>
        async Task ApiRequest(HttpContext context, string area, string module, string method)
        {
            try
            {
                var contract = typeof(IApiAgreement).Assembly.GetType($"MIVETIX.Api.{area}.I{module}Module");
                var target = contract?.GetMethod(method) ?? throw new ApiError(404, $"Unknown method {area}/{module}/{method}");

                var body = new MemoryStream();
                await context.Request.Body.CopyToAsync(body);
                var plain = new MemoryStream();
                CryptoSecurity.SymmetricDecryptStream(body, plain);
                var arguments = JObject.Parse(Encoding.UTF8.GetString(plain.ToArray()));

                SeedUser user = null;
                var path = $"{area}/{module}/{method}";
                if (!OpenEndpoints.Any(e => path.StartsWith(e)))
                {
                    user = Authenticate(context, out var expired);
                    if (user == null)
                        throw new ApiError(401, expired ? "Authentication Expired" : "Invalid authentication token");
                }

                var values = target.GetParameters().Select(p =>
                    arguments.TryGetValue(p.Name, out var value) && value.Type != JTokenType.Null ? value.ToObject(p.ParameterType) : null).ToArray();
                var task = (Task)target.Invoke(new ApiModules(this, user), values);
                await task;

                if (!target.ReturnType.IsGenericType)
                {
                    context.Response.StatusCode = 204;
                    return;
                }
                var result = task.GetType().GetProperty("Result").GetValue(task);
                await Reply(context, 200, JsonConvert.SerializeObject(result));
            }
            catch (Exception e)
            {
                var error = (e as TargetInvocationException)?.InnerException ?? e;
                if (error is ApiError apiError)
                    await Reply(context, apiError.Status, apiError.Message);
                else
                {
                    Console.WriteLine($"Server error in {area}/{module}/{method}: {error}");
                    await Reply(context, 500, error.Message);
                }
            }
        }

        /// <summary>
        /// Leaves Ctrl+C and SIGTERM to the process (the default lifetime would catch them), so
        /// the process that holds the server, the device or a test run, ends on them as usual.
        /// </summary>
        class SignalsUntouched : IHostLifetime
        {
            public Task WaitForStartAsync(CancellationToken cancellationToken) => Task.CompletedTask;
            public Task StopAsync(CancellationToken cancellationToken) => Task.CompletedTask;
        }

        static async Task Reply(HttpContext context, int status, string text)
        {
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/octet-stream";
            await context.Response.Body.WriteAsync(CryptoSecurity.RawSymmetricEncrypt(Encoding.UTF8.GetBytes(text)));
        }
    }
}
