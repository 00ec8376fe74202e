/*
 * Sends GET requests to the handler API through one shared HttpClient and returns either
 * JSON-decoded objects or raw report bytes. InitializePlatform must run first, because
 * SetAuthToken and every request use the stored client. A 410 Gone reply triggers RefreshAndRetry,
 * which posts an encrypted refresh request, saves the new token and replays the call with retry
 * disabled. A 403 clears the auth header and stored credentials and navigates to the login page.
 * Other failures are raised as ApiResponseException with text from MakeUserFriendly.
 */
namespace GarsaLix
{
    using MIVETIX.Api;
    using BriteLor.Utilities;
    using Microsoft.IdentityModel.Tokens;
    using Newtonsoft.Json;
    using Services;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Net.Http;
    using System.Reflection;
    using System.Text;
    using System.Threading.Tasks;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using static ApiProvider;
    public static class HandlerApiRequest
    {
        /// <summary>
        /// Null until InitializePlatform stores a client, so SetAuthToken or any request made
        /// before then throws NullReferenceException.
        /// </summary>
        private static HttpClient client;
        public static string CurrentAuthToken { get; private set; }

        /// <summary>
        /// Sets a 30 second timeout on the caller's own client, then keeps that same instance for
        /// all later requests.
        /// </summary>
        public static void InitializePlatform(HttpClient client)
        {
            client.Timeout = TimeSpan.FromSeconds(30);
            HandlerApiRequest.client = client;
        }

        /// <summary>
        /// The old header is removed first because DefaultRequestHeaders.Add appends another value
        /// instead of replacing it, which would send two tokens.
        /// </summary>
        public static void SetAuthToken(string authToken)
        {
            CurrentAuthToken = authToken;//this is so we can retrieve it to send to the telerik PDF viewer.
            if (client.DefaultRequestHeaders.Contains("MIVETIX-Auth-Token")) { client.DefaultRequestHeaders.Remove("MIVETIX-Auth-Token"); }
            client.DefaultRequestHeaders.Add("MIVETIX-Auth-Token", authToken);
        }

        /// <summary>
        /// The URL is the base from the MIVETIX_HANDLER_API_URL environment variable (or the
        /// fallback literal), then "/handler/{handlerID}/", then the formatted endpoint. For
        /// example, handlerID 7 with endpointFormat "loads/{0}" and values {3} gives base +
        /// "/handler/7/loads/3". The catch only sees synchronous errors such as a FormatException
        /// from string.Format; failures inside the returned task reach the caller unchanged.
        /// </summary>
        public static Task<T> PerformRequestAsync<T>(int handlerID,string endpointFormat, params object[] values)
        {
            try
            {
                string customPath = $"/handler/{handlerID}/";
                return PerformRequestInternal<T>((Environment.GetEnvironmentVariable("MIVETIX_HANDLER_API_URL") ?? "https://handler-api.example") + customPath + string.Format(endpointFormat, values));
            }
            catch (Exception)
            {
                throw new ApiResponseException(HttpStatusCode.Unused, "An error has occurred while handling your request, please try again.");
            }
        }

        /// <summary>
        /// endpointFormat is requested as the whole URL, without the base address and handler path
        /// that PerformRequestAsync adds.
        /// </summary>
        public static Task<byte[]> ReportRequestAsync<T>(string endpointFormat, params object[] values)
        {
            try
            {
                return ReportRequestInternal<T>(endpointFormat);
            }
            catch (Exception)
            {
                throw new ApiResponseException(HttpStatusCode.Unused, "An error has occurred while handling your request, please try again.");
            }
        }
        /// <summary>
        /// Unlike PerformRequestInternal, a 404 throws here instead of returning a default. A 403
        /// yields null after the login redirect, and success returns the whole body as bytes.
        /// </summary>
        private static async Task<byte[]> ReportRequestInternal<T>(string url, bool allowRetry = true)
        {
            using (var response = await client.GetAsync(url))
            {
                if (response.StatusCode == HttpStatusCode.NotFound)
                {
                    throw new ApiResponseException(response.StatusCode, "Not Found");
                }
                else if (!response.IsSuccessStatusCode)
                {
                    if (response.StatusCode == HttpStatusCode.Gone && allowRetry)
                    {
                        // The retry is made with allowRetry false, so a second 410 is not
                        // refreshed again and throws below.
                        return await RefreshAndRetry<byte[]>(async () => await ReportRequestInternal<byte[]>(url, false), 3);
                    }
                    else if (response.StatusCode == HttpStatusCode.Forbidden)
                    {
                        // The header and stored credentials are cleared before the alert, so the
                        // shared client stops sending the old token right away.
                        client.DefaultRequestHeaders.Remove("MIVETIX-Auth-Token");
                        LocalStorage.DeleteCredentials();
                        await Application.Current.MainPage?.DisplayAlert("Authentication Error", "Please login to continue", "OK");
                        await Shell.Current.GoToAsync("///LoginPage");
                        return null;
                    }
                    else
                    {
                        var message = MakeUserFriendly(response.StatusCode);
                        throw new ApiResponseException(response.StatusCode, message);
                    }
                }
                else
                {
                    return await response.Content.ReadAsByteArrayAsync();
                }
            }
        }
        /// <summary>
        /// Removes the auth header, then builds a JSON object from deviceUniqueID, refreshToken and
        /// RequestInfo, encrypts its UTF-8 bytes and POSTs them to BaseUrl +
        /// "/General/Login/RequestAuthToken". On success the decrypted token is set and saved, and
        /// then the continuation runs. On 403 the credentials are cleared and default(T) is
        /// returned. Any other status repeats the whole refresh with retryCount reduced by one.
        /// </summary>
        public static async Task<T> RefreshAndRetry<T>(Func<Task<T>> continuation, int retryCount)
        {
            client.DefaultRequestHeaders.Remove("MIVETIX-Auth-Token");

            #region setup
            List<ApiParameter> allParameters = new List<ApiParameter>();
            var uniqueID = await LocalStorage.GetDeviceUniqueID();
            var refreshToken = await LocalStorage.GetRefreshToken();
            // A null from LocalStorage falls back to the in-memory Globals.RefreshToken.
            if (refreshToken == null)
            {
                refreshToken = Globals.RefreshToken;
            }
            allParameters.Add(new ApiParameter { ParameterName = "deviceUniqueID", ParameterValue = uniqueID });
            allParameters.Add(new ApiParameter { ParameterName = "refreshToken", ParameterValue = refreshToken });
            allParameters.Add(new ApiParameter("RequestInfo", new RequestInfo
            {
                MachineName = "",
                Module = "MIVETIX",
                ModuleVersion = Assembly.GetExecutingAssembly().GetName().Version,
                CallerFilePath = "Handler Refresh",
                CallerMemberName = continuation?.Method?.ToString()
            }));
            // Keys come from ParameterName, so ToDictionary would throw on a duplicate name; the
            // three names here are distinct.
            var content = JsonConvert.SerializeObject(allParameters.ToDictionary(f => f.ParameterName, f => f.ParameterValue));
            #endregion

            using (HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, BaseUrl + "/General/Login/RequestAuthToken"))
            {
                var contentbody = Encoding.UTF8.GetBytes(content);
                // The JSON is sent only as encrypted bytes inside a ByteArrayContent, so no JSON
                // content type is set on the request.
                request.Content = new ByteArrayContent(CryptoSecurity.RawSymmetricEncrypt(contentbody));

                using (var response = await client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead))
                {
                    if (response.IsSuccessStatusCode)
                    {
                        var responseContent = await response.Content.ReadAsStreamAsync();
                        var responseMemoryStream = new MemoryStream();
                        // The response stream is copied in full into memory before
                        // SymmetricDecryptStream works on it.
                        await responseContent.CopyToAsync(responseMemoryStream);
                        var memStream = new MemoryStream();
                        CryptoSecurity.SymmetricDecryptStream(responseMemoryStream, memStream);
                        // Trim('"') strips surrounding double quotes from the decrypted text, so a
                        // quoted value such as "abc" is stored as abc.
                        var authToken = Encoding.UTF8.GetString(memStream.ToArray()).Trim('"');
                        ApiProvider.SetAuthToken(authToken);
                        await LocalStorage.SaveAuthToken(authToken);
                        // The continuation runs only after the new token is set and saved. Callers
                        // build it with allowRetry false, so a further 410 throws instead of
                        // refreshing again.
                        return await continuation();
                    }
                    else if (response.StatusCode == HttpStatusCode.Forbidden)
                    {
                        LocalStorage.DeleteCredentials();
                        await Shell.Current.GoToAsync("///LoginPage");
                        return default(T);
                    }
                    else
                    {
                        // For example, a starting retryCount of 3 recurses with 2, 1 and 0, so up
                        // to four refresh POSTs happen before a failing status is thrown.
                        if (retryCount > 0)
                        {

                            return await RefreshAndRetry(continuation, retryCount - 1);
                        }
                        else
                        {
                            var message = MakeUserFriendly(response.StatusCode);
                            throw new ApiResponseException(response.StatusCode, message);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A 404 returns default(T), which is null for reference types and 0 or false for value
        /// types. Success deserializes the body with Json.NET.
        /// </summary>
        private static async Task<T> PerformRequestInternal<T>(string url, bool allowRetry = true)
        {
            using (var response = await client.GetAsync(url))
            {
                if (response.StatusCode == HttpStatusCode.NotFound)
                {
                    return default(T);
                }
                else if (!response.IsSuccessStatusCode)
                {
                    if (response.StatusCode == HttpStatusCode.Gone && allowRetry)
                    {
                        // Access token expired, attempt to get a new one; a replay expired again
                        // throws below
                        return await RefreshAndRetry(async () => await PerformRequestInternal<T>(url, false), 3);
                    }
                    else if (response.StatusCode == HttpStatusCode.Forbidden)
                    {
                        //user is not or is no longer, allowed to be here. send them to login
                        client.DefaultRequestHeaders.Remove("MIVETIX-Auth-Token");
                        LocalStorage.DeleteCredentials();
                        await Application.Current.MainPage?.DisplayAlert("Authentication Error", "Please login to continue", "OK");
                        await Shell.Current.GoToAsync("///LoginPage");
                        return default(T);
                    }
                    else
                    {
                        var message = MakeUserFriendly(response.StatusCode);
                        throw new ApiResponseException(response.StatusCode, message);
                    }
                }
                else
                {
                    var stringResults = await response.Content.ReadAsStringAsync();
                    // For example, T of int with a body of 5 yields 5, and a body of null with a
                    // reference T yields null.
                    return JsonConvert.DeserializeObject<T>(stringResults);
                }
            }
        }

        /// <summary>
        /// Maps a status code to message text, with 429 matched by a numeric cast. Unlisted codes
        /// fall to the default, so 500 gives "An error has occurred, please try again. (500)".
        /// </summary>
        public static string MakeUserFriendly(HttpStatusCode statusCode)
        {
            switch (statusCode)
            {
                case HttpStatusCode.Gone:
                    return "Unable to authenticate your login at this time.";
                case HttpStatusCode.Forbidden:
                    return "Please log in again to continue.";
                case HttpStatusCode.Unauthorized:
                    return "Unable to authenticate your device at this time.";
                case HttpStatusCode.ServiceUnavailable:
                    return "The Harvest Ledger Live Data server is currently down for maintenance.  Please try again later.";
                case (HttpStatusCode)429:
                    return "You have exceeded the maximum number of requests allowed";
                default:
                    return $"An error has occurred, please try again. ({(int)statusCode})";
            }
        }

    }
}
