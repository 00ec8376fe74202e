// Stand-in for Android.Net.SSLCertificateSocketFactory and SSLSessionCache (Mono.Android):
// compile-only surface for GarsaLix.Droid's unused IgnoreSSLClientHandler.
using System;

namespace Android.Net
{
    public class SSLSessionCache : Java.Lang.Object
    {
    }

    public class SSLCertificateSocketFactory : Javax.Net.Ssl.SSLSocketFactory
    {
        public static Javax.Net.Ssl.SSLSocketFactory GetInsecure(int handshakeTimeoutMillis, SSLSessionCache cache)
            => throw new NotImplementedException();
    }
}
