// Stand-in for Android.Content.Context (Mono.Android): the app's context; its SharedPreferences
// are files in the device's data folder (see SharedPreferences.cs).
using System;

namespace Android.Content
{
    public enum FileCreationMode
    {
        Private = 0,
    }

    public abstract class Context : Java.Lang.Object
    {
        protected Context()
        {
        }

        protected Context(IntPtr handle, Runtime.JniHandleOwnership transfer) : base(handle, transfer)
        {
        }

        public const string PrintService = "print";

        public virtual Res.Resources Resources => Res.Resources.System;

        public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode)
            => new SharedPreferences(name);

        public virtual Java.Lang.Object GetSystemService(string name)
            => name == PrintService ? new Android.Print.PrintManager() : null;
    }
}
