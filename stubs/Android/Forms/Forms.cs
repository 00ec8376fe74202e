// Stand-in for Xamarin.Forms.Forms (Xamarin.Forms.Platform.Android): Init sets up Xamarin.Forms
// for the stand-in device as the Android platform does: platform services on the main thread,
// phone idiom, device info, the system resources provider, and the [assembly: Dependency] services
// and effects of the app's assemblies.
using System;
using System.Collections;
using System.Reflection;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static bool IsInitialized { get; private set; }

        public static Context Context { get; private set; }

        public static void Init(Context activity, Bundle bundle)
        {
            Context = activity;
            var looper = MainLooper.Current ?? throw new InvalidOperationException("Forms.Init runs on the device's main thread.");

            // A restarted app in the same process finds its services again, built anew, and
            // registers its routes again.
            ResetDependencyService();
            typeof(Routing).GetMethod("Clear", BindingFlags.NonPublic | BindingFlags.Static)?.Invoke(null, null);

            Device.PlatformServices = new AndroidPlatformServices(looper);
            Device.Info = new AndroidDeviceInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            Device.SetFlowDirection(FlowDirection.LeftToRight);
            DependencyService.Register<ISystemResourcesProvider, ResourcesProvider>();

            // Finds the effects and, through DependencyService, the [assembly: Dependency]
            // services of the loaded assemblies (the app's among them).
            Registrar.RegisterAll(new Type[0]);

            IsInitialized = true;
        }

        static void ResetDependencyService()
        {
            const BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Static;
            var type = typeof(DependencyService);
            type.GetField("s_initialized", flags)?.SetValue(null, false);
            (type.GetField("DependencyTypes", flags)?.GetValue(null) as IList)?.Clear();
            (type.GetField("DependencyImplementations", flags)?.GetValue(null) as IDictionary)?.Clear();
        }
    }
}
