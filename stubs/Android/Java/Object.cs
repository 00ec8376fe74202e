// Stand-in for Java.Lang.Object (Mono.Android): the base of the Java-bound classes GarsaLix.Droid
// derives from.
using System;

namespace Java.Lang
{
    public class Object
    {
        public Object()
        {
        }

        public Object(IntPtr handle, Android.Runtime.JniHandleOwnership transfer)
        {
        }
    }
}
