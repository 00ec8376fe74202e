// Stand-in for Xamarin.Essentials.AppInfo (Android): the version is the versionName of the app's
// AndroidManifest.xml, which the app (GarsaLix.Droid) copies beside its assemblies.
using System;
using System.IO;
using System.Xml.Linq;

namespace Xamarin.Essentials
{
    public static class AppInfo
    {
        static readonly XNamespace android = "http://schemas.android.com/apk/res/android";

        public static string VersionString
            => (string)XDocument.Load(Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml")).Root.Attribute(android + "versionName");
    }
}
