// Stand-in for Xamarin.Essentials.SecureStorage (Android): the values are kept in
// <data folder>/secure_storage.json, one JSON object of key to value.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Threading.Tasks;
using StandIn;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Values sit in plain JSON text, whereas Xamarin.Essentials encrypts them with a key kept in
    /// the Android Keystore.
    /// </summary>
    public static class SecureStorage
    {
        static string FilePath => DeviceState.DataPath("secure_storage.json");

        static Dictionary<string, string> Read()
            => File.Exists(FilePath)
                ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
                : new Dictionary<string, string>();

        static void Write(Dictionary<string, string> values)
            => File.WriteAllText(FilePath, JsonSerializer.Serialize(values));

        public static Task<string> GetAsync(string key)
            => Task.FromResult(Read().TryGetValue(key, out var value) ? value : null);

        public static Task SetAsync(string key, string value)
        {
            var values = Read();
            values[key] = value;
            Write(values);
            return Task.CompletedTask;
        }

        public static bool Remove(string key)
        {
            var values = Read();
            if (!values.Remove(key))
                return false;
            Write(values);
            return true;
        }

        public static void RemoveAll() => File.Delete(FilePath);
    }
}
