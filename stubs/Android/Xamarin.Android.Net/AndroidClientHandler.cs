// Stand-in for Xamarin.Android.Net.AndroidClientHandler (Mono.Android): a plain HttpClientHandler
// with the two hooks GarsaLix.Droid's unused IgnoreSSLClientHandler overrides; the hooks are never
// called here.
using System.Net.Http;
using Javax.Net.Ssl;

namespace Xamarin.Android.Net
{
    public class AndroidClientHandler : HttpClientHandler
    {
        protected virtual SSLSocketFactory ConfigureCustomSSLSocketFactory(HttpsURLConnection connection) => null;

        protected virtual IHostnameVerifier GetSSLHostnameVerifier(HttpsURLConnection connection) => null;
    }
}
