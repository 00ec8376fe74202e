// Stand-in for Android.Content.ISharedPreferences and ISharedPreferencesEditor (Mono.Android).
// As on Android, a preferences file is <data folder>/shared_prefs/<name>.xml in Android's own
// format, string values only:
//   <?xml version="1.0" encoding="utf-8"?>
//   <map>
//     <string name="ALUserName">someone</string>
//   </map>
// A test seeds one by writing that file (StandIn.DeviceState.DataPath("shared_prefs", name + ".xml")).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Android.Content
{
    /// <summary>
    /// Preferences kept as an XML file that each get rereads and each commit rewrites with the
    /// editor's changes merged in.
    /// </summary>
    public interface ISharedPreferences
    {
        string GetString(string key, string defValue);

        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutString(string key, string value);

        bool Commit();

        void Apply();
    }

    class SharedPreferences : ISharedPreferences
    {
        readonly string path;

        public SharedPreferences(string name)
        {
            path = StandIn.DeviceState.DataPath("shared_prefs", name + ".xml");
        }

        Dictionary<string, string> Read()
        {
            if (!File.Exists(path))
                return new Dictionary<string, string>();
            return XDocument.Load(path).Root.Elements("string")
                .ToDictionary(e => (string)e.Attribute("name"), e => e.Value);
        }

        public string GetString(string key, string defValue)
            => Read().TryGetValue(key, out var value) ? value : defValue;

        public ISharedPreferencesEditor Edit() => new Editor(this);

        class Editor : ISharedPreferencesEditor
        {
            readonly SharedPreferences preferences;
            readonly Dictionary<string, string> changes = new Dictionary<string, string>();

            public Editor(SharedPreferences preferences)
            {
                this.preferences = preferences;
            }

            public ISharedPreferencesEditor PutString(string key, string value)
            {
                changes[key] = value;
                return this;
            }

            public bool Commit()
            {
                var values = preferences.Read();
                foreach (var change in changes)
                    values[change.Key] = change.Value;
                new XDocument(new XElement("map",
                    values.Select(v => new XElement("string", new XAttribute("name", v.Key), v.Value))))
                    .Save(preferences.path);
                // Always true here, and a failed save throws instead, whereas Android's commit
                // returns false.
                return true;
            }

            /// <summary>
            /// Writes at once, unlike Android, whose apply writes to disk in the background.
            /// </summary>
            public void Apply() => Commit();
        }
    }
}
