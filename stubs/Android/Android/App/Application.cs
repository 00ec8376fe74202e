// Stand-in for Android.App.Application (Mono.Android): the app's process-wide context. The device
// creates the [Application] class through its (IntPtr, JniHandleOwnership) constructor and calls
// OnCreate; Application.Context is that instance from then on.
using System;
using Android.Runtime;

namespace Android.App
{
    public class Application : Content.Context
    {
        public Application(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            Context = this;
        }

        public static Content.Context Context { get; private set; }

        public virtual void OnCreate()
        {
        }
    }
}
