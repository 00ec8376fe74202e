/*
 * Sends the app's API calls as encrypted JSON POST bodies over one shared HttpClient and decrypts
 * the replies, or serves mock responses in demo mode. InitializePlatform must run first, because
 * it installs the client and the certificate callback that every later call relies on. Get<T>
 * builds a module and stamps it with caller details, and the module's PerformRequest adds a
 * RequestInfo entry, encrypts the parameters and posts them to BaseUrl. A failed reply whose text
 * is "Authentication Expired" triggers RefreshAndRetry, which fetches and stores a new token
 * through SetAuthToken and then replays the call once.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using BriteLor.Utilities;
using Xamarin.Essentials;
using Xamarin.Forms;

using System.Net;
using MIVETIX.Api;
using Newtonsoft.Json;

namespace GarsaLix
{
    /// <summary>
    /// Carries the HTTP status of a failed call. In this file the message is either the server's
    /// decrypted error text or the output of HandlerApiRequest.MakeUserFriendly.
    /// </summary>
    public class ApiResponseException : Exception
    {
        public ApiResponseException(HttpStatusCode statusCode, string additionalInfo = "") : base(additionalInfo)
        {
            StatusCode = statusCode;
        }

        public HttpStatusCode StatusCode { get; }
    }

    public static class ApiProvider
    {
        /// <summary>
        /// The certificate check drops the first 32 characters of this string, so only the rest has
        /// to equal the Base64 form of the server's public key.
        /// </summary>
        private const string PUBLIC_KEY =
            "MIIBIjANBgkqhkiG9w0BAQEFAAOCAQ8AMIIBCgKCAQEAxb5ReHBTlDmO33Yryol8q4JyQyLzLmDjSM5RGxHPrHs6IcPYBd1Z4dmfax292/Dbxuflg5dtxbiEWFtyFMGWUfPnev5vOJtbKDVTEySJF7e1ugE0c/eB48cvsY4XfrtLus873ilhb+b6cWgiuLIBKvldh/1HwBbRDXR1/ZO4wnQN1C7HCJBSfurD7jkMdiKi/GKdjLIecX6OQhukGon1YGHvVJlLpwgZ/zUdkUq2wAW0GIZoe8Iu7pXFIaA20cVyGeM37B8ZL3/aVsxycm+9MJIS5HN/FJJ3swIoRLQu6GAFODisW6mQBQah0H68Y/SGPI5Wyr70B8oHr/xbTJTpmQIDAQAB";
        /// <summary>
        /// Stays null until InitializePlatform runs, so SetAuthToken and every request depend on
        /// that call having happened first.
        /// </summary>
        private static HttpClient client;

        public static string InternalServer { get; set; }
        public static int InternalPort { get; set; }
        public static string ExternalServer { get; set; }
        public static int ExternalPort { get; set; }
        /// <summary>
        /// When true, PerformRequest answers from MockData and the non-generic overload sends
        /// nothing.
        /// </summary>
        public static bool IsDemoMode { get; set; }


        public static event EventHandler<EventArgs> ConnectionUriChanged;

        public static bool IsInternal { get; private set; }
        /// <summary>
        /// Reassigned before every request from the MIVETIX_API_URL environment variable, or from a
        /// fixed fallback when that variable is unset.
        /// </summary>
        internal static string BaseUrl { get; private set; }

        static ApiProvider()
        {
            ServicePointManager.DefaultConnectionLimit = 10;
        }

        public static void InitializePlatform(HttpClient client)
        {
            // The callback is process-wide for ServicePointManager, and because of += a second
            // call to InitializePlatform registers it twice.
            ServicePointManager.ServerCertificateValidationCallback += ValidateServerCertificate;
            // HttpClient rejects Timeout changes once it has sent a request, so this must be set
            // before the client is first used.
            client.Timeout = TimeSpan.FromSeconds(30);
            ApiProvider.client = client;
        }

        private static bool ValidateServerCertificate(object sender, X509Certificate certificate, X509Chain chain,
            System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            var certificateKey = Convert.ToBase64String(certificate.GetPublicKey());
            // Accepts a chain with no policy errors, or any certificate whose public key matches
            // the pinned value even if the chain has errors.
            return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None || certificateKey == PUBLIC_KEY.Substring(32);
        }

        public static T Get<T>(IList<Newtonsoft.Json.JsonConverter> converters = null, [CallerMemberName]string callerMemberName = "", [CallerFilePath] string callerFilePath = "", [CallerLineNumber] int callerLineNumber = 0) where T : IApiAgreement
        {
            // Takes the first type in GetTypes order that is assignable to T. If there is none,
            // FirstOrDefault gives null and CreateInstance throws. The type found must also derive
            // from BaseApiModule or the cast fails.
            var module =
                (BaseApiModule) Activator.CreateInstance(Assembly.GetAssembly(typeof(ApiProvider)).GetTypes()
                    .FirstOrDefault(f => typeof(T).IsAssignableFrom(f)));
            // The compiler fills these values at the call site of Get, so RequestInfo later
            // reports where the module was obtained, not where its request was made.
            module.CallerMemberName = callerMemberName;
            module.CallerFilePath = callerFilePath;
            module.CallerLineNumber = callerLineNumber;
            module.JsonConverters = converters;
            return (T)(IApiAgreement) module;
        }

        public static string CurrentAuthToken { get; private set; }
        public static event EventHandler<EventArgs> OnAuthTokenChanged;

        public static void SetAuthToken(string authToken)
        {
            CurrentAuthToken = authToken;
            // Add would append a second value rather than replace the old one, so any existing
            // header is removed first.
            if (client.DefaultRequestHeaders.Contains("MIVETIX-Auth-Token"))
            {
                client.DefaultRequestHeaders.Remove("MIVETIX-Auth-Token");
            }

            client.DefaultRequestHeaders.Add("MIVETIX-Auth-Token", authToken);
            HandlerApiRequest.SetAuthToken(authToken);
            // Raised with a null sender after the header and HandlerApiRequest have been updated.
            OnAuthTokenChanged?.Invoke(null, EventArgs.Empty);
        }

        /// <summary>
        /// Its names become dictionary keys when a request is serialized. Duplicate names,
        /// including a caller-supplied "RequestInfo", make ToDictionary throw ArgumentException.
        /// </summary>
        public class ApiParameter
        {
            public ApiParameter()
            { }

            public ApiParameter(string s, object o)
            {
                ParameterName = s;
                ParameterValue = o;
            }

            public string ParameterName { get; set; }
            public object ParameterValue { get; set; }

            public override string ToString()
            {
                // For example, a name of id and a value of 5 print as <id,5>.
                return $"<{ParameterName},{ParameterValue}>";
            }
        }

        public abstract class BaseApiModule
        {
            protected BaseApiModule()
            { }

            public IList<JsonConverter> JsonConverters { get; set; }
            public string CallerMemberName { get; set; }
            public string CallerFilePath { get; set; }
            public int CallerLineNumber { get; set; }

            public async Task<TResult> PerformRequest<TResult>(string endpoint, List<ApiParameter> parameters)
            {
                if (IsDemoMode)
                    return await MockData.Responses.GetMockResponse<TResult>(endpoint, parameters);

                var response = await PerformRequestInternal(endpoint, parameters);

                // Custom converters are passed only when Get received some. Otherwise the default
                // settings apply.
                if (JsonConverters != null)
                    return JsonConvert.DeserializeObject<TResult>(response,
                        new JsonSerializerSettings() { Converters = JsonConverters });

                return JsonConvert.DeserializeObject<TResult>(response);
            }

            public async Task PerformRequest(string endpoint, List<ApiParameter> parameters)
            {
                if (IsDemoMode)
                    return;

                await PerformRequestInternal(endpoint, parameters);
            }


            /// <summary>
            /// Up to four token requests are made. Starting at 3, failures recurse with 2, 1 and 0,
            /// and a failure at 0 throws. A Forbidden answer ends the loop at once and returns
            /// default(T).
            /// </summary>
            private async Task<T> RefreshAndRetry<T>(Func<Task<T>> continuation, int retryCount)
            {
                // Sends the token request without the expired token header.
                client.DefaultRequestHeaders.Remove("MIVETIX-Auth-Token");

                var allParameters = new List<ApiParameter>();

                var deviceUniqueId = await Services.LocalStorage.GetDeviceUniqueID();
                // A refresh token in local storage wins, and Globals.RefreshToken is the fallback.
                var refreshToken = await Services.LocalStorage.GetRefreshToken() ?? Globals.RefreshToken;

                allParameters.Add(new ApiParameter()
                {
                    ParameterName = "deviceUniqueID",
                    ParameterValue = deviceUniqueId
                });

                allParameters.Add(new ApiParameter()
                {
                    ParameterName = "refreshToken",
                    ParameterValue = refreshToken
                });

                allParameters.Add(new ApiParameter("RequestInfo", new RequestInfo()
                {
                    MachineName = "",
                    Module = "MIVETIX",
                    ModuleVersion = Assembly.GetExecutingAssembly().GetName().Version,
                    CallerFilePath = CallerFilePath,
                    CallerLineNumber = CallerLineNumber,
                    CallerMemberName = CallerMemberName
                }));


                // Produces a JSON object with the keys deviceUniqueID, refreshToken and
                // RequestInfo.
                var paramValue = JsonConvert.SerializeObject(allParameters.ToDictionary(f => f.ParameterName, f => f.ParameterValue));
                ApiProvider.BaseUrl = Environment.GetEnvironmentVariable("MIVETIX_API_URL") ?? "https://api.service.example/Api";

                using (var request = new HttpRequestMessage(HttpMethod.Post, BaseUrl + $"/General/Login/RequestAuthToken"))
                {
                    var paramByteResult = Encoding.UTF8.GetBytes(paramValue);
                    request.Content = new ByteArrayContent(CryptoSecurity.RawSymmetricEncrypt(paramByteResult));

                    using (var response = await client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead))
                    {
                        if (response.IsSuccessStatusCode)
                        {
                            var responseStream = await response.Content.ReadAsStreamAsync();


                            var responseMemoryStream = new MemoryStream();
                            await responseStream.CopyToAsync(responseMemoryStream);

                            var responseResult = new MemoryStream();
                            CryptoSecurity.SymmetricDecryptStream(responseMemoryStream, responseResult);

                            // Removes surrounding double quotes so the header holds the bare token
                            // text.
                            var authToken = Encoding.UTF8.GetString(responseResult.ToArray()).Trim('"');

                            SetAuthToken(authToken);

                            await Services.LocalStorage.SaveAuthToken(authToken);

                            // The original call runs only after the new token is in the header and
                            // in storage.
                            return await continuation();
                        }

                        if (response.StatusCode == System.Net.HttpStatusCode.Forbidden)
                        {
                            // Clears stored credentials, alerts the user and goes to the absolute
                            // LoginPage route. The original call then yields default(T) instead of
                            // throwing.
                            Services.LocalStorage.DeleteCredentials();
                            await Application.Current.MainPage?.DisplayAlert("Authentication Error",
                                "Please login to continue", "OK");
                            await Shell.Current.GoToAsync($"///LoginPage");
                            return default(T);
                        }

                        if (retryCount <= 0)
                            throw new ApiResponseException(response.StatusCode, HandlerApiRequest.MakeUserFriendly(response.StatusCode));
                    }

                    // Reached only for failures other than Forbidden while retries remain, after
                    // the response has been disposed.
                    return await RefreshAndRetry(continuation, retryCount - 1);
                }
            }

            private async Task<string> PerformRequestInternal(string endpoint, List<ApiParameter> parameters, bool allowRetry = true)
            {
                // Copies the list so the RequestInfo entry is not added to the caller's list.
                var parameterList = parameters.ToList();
                parameterList.Add(new ApiParameter("RequestInfo", new RequestInfo()
                {
                    MachineName = "",
                    Module = "MIVETIX",
                    ModuleVersion = Assembly.GetExecutingAssembly().GetName().Version,
                    CallerFilePath = CallerFilePath,
                    CallerLineNumber = CallerLineNumber,
                    CallerMemberName = CallerMemberName
                }));

                var paramValue = JsonConvert.SerializeObject(parameterList.ToDictionary(f => f.ParameterName, f => f.ParameterValue));

                ApiProvider.BaseUrl = Environment.GetEnvironmentVariable("MIVETIX_API_URL") ?? "https://api.service.example/Api";

                using (var request = new HttpRequestMessage(HttpMethod.Post, BaseUrl + $"/{endpoint}"))
                {
                    var paramByteResult = Encoding.UTF8.GetBytes(paramValue);
                    request.Content = new ByteArrayContent(CryptoSecurity.RawSymmetricEncrypt(paramByteResult));

                    using (var response = await client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead))
                    {
                        // A 204 reply has no body to decrypt, so it returns an empty string
                        // straight away.
                        if (response.StatusCode == System.Net.HttpStatusCode.NoContent)
                            return string.Empty;

                        var responseStream = await response.Content.ReadAsStreamAsync();
                        var responseMemoryStream = new MemoryStream();
                        await responseStream.CopyToAsync(responseMemoryStream);

                        var responseResult = new MemoryStream();
                        // Decryption also runs on error replies, because the expiry marker and the
                        // server message are read from the decrypted text.
                        CryptoSecurity.SymmetricDecryptStream(responseMemoryStream, responseResult);

                        var result = Encoding.UTF8.GetString(responseResult.ToArray());


                        // Error bodies are decrypted too, because the expiry marker and the server
                        // message are both read from the decrypted text. A replayed call that is
                        // expired again is not refreshed again: it throws.
                        if (!response.IsSuccessStatusCode)
                        {
                            // The replay passes the original parameters and not parameterList.
                            // That way RequestInfo is added once more instead of twice, which
                            // would have made ToDictionary throw. With allowRetry false, a second
                            // expiry throws.
                            if (result == "Authentication Expired" && allowRetry)
                                return await RefreshAndRetry(async () => await PerformRequestInternal(endpoint, parameters, false), 3);

                            throw new ApiResponseException(response.StatusCode, result);
                        }

                        return result;
                    }
                }
            }
        }
    }
}
