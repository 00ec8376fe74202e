// Stand-in for Javax.Net.Ssl, Java.Security and Java.Security.Cert (Mono.Android): compile-only
// surface for GarsaLix.Droid's unused MainActivity.IgnoreSSLClientHandler and
// PinnedCertVerification; no TLS runs through these on the stand-in device.
using System;

namespace Javax.Net.Ssl
{
    public abstract class SSLSocketFactory : Java.Lang.Object
    {
    }

    public abstract class HttpsURLConnection : Java.Lang.Object
    {
    }

    public interface ISSLSession
    {
        Java.Security.Cert.Certificate[] GetPeerCertificates();
    }

    public interface IHostnameVerifier
    {
        bool Verify(string hostname, ISSLSession session);
    }
}

namespace Java.Security
{
    public interface IPublicKey
    {
        byte[] GetEncoded();
    }
}

namespace Java.Security.Cert
{
    public abstract class Certificate : Java.Lang.Object
    {
        public virtual IPublicKey PublicKey => throw new NotImplementedException();
    }
}
