// Stand-in for Android.OS.Bundle (Mono.Android): a string-keyed map of values (an intent's extras,
// an activity's saved state).
using System.Collections.Generic;

namespace Android.OS
{
    public class Bundle : Java.Lang.Object
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public ICollection<string> KeySet() => values.Keys;

        public object Get(string key) => values.TryGetValue(key, out var value) ? value : null;

        public string GetString(string key) => Get(key)?.ToString();

        public void PutString(string key, string value) => values[key] = value;

        public bool IsEmpty => values.Count == 0;
    }
}
