// Stands in for Xamarin.Essentials' Preferences and SecureStorage: the app's small stored values.
// Each is kept in a JSON file in the phone's storage folder (LocalApplicationData, looked up on
// every access), so the values last across starts. SecureStorage's file is not encrypted here.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Xamarin.Essentials
{
    public static class Preferences
    {
        const string file = "preferences.json";

        public static bool ContainsKey(string key)
        {
            return ValueFile.Read(file).ContainsKey(key);
        }

        public static void Remove(string key)
        {
            ValueFile.Remove(file, key);
        }

        public static string Get(string key, string defaultValue)
        {
            return Get<string>(key, defaultValue);
        }

        public static int Get(string key, int defaultValue)
        {
            return Get<int>(key, defaultValue);
        }

        /// <summary>
        /// A null value is stored under the key in this stub, so Get then returns null instead of
        /// defaultValue; Xamarin.Essentials removes the key when the value is null.
        /// </summary>
        public static void Set(string key, string value)
        {
            ValueFile.Set(file, key, value);
        }

        public static void Set(string key, int value)
        {
            ValueFile.Set(file, key, value.ToString(CultureInfo.InvariantCulture));
        }

        public static void Set(string key, bool value)
        {
            ValueFile.Set(file, key, value.ToString(CultureInfo.InvariantCulture));
        }

        static T Get<T>(string key, T defaultValue)
        {
            string value;
            if (ValueFile.Read(file).TryGetValue(key, out value))
            {
                return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
            }
            return defaultValue;
        }
    }

    public static class SecureStorage
    {
        const string file = "secure-storage.json";

        /// <summary>
        /// Null when nothing is stored under the key.
        /// </summary>
        public static Task<string> GetAsync(string key)
        {
            string value;
            ValueFile.Read(file).TryGetValue(key, out value);
            return Task.FromResult(value);
        }

        /// <summary>
        /// A null value is stored in this stub, and GetAsync then gives null; Xamarin.Essentials
        /// throws ArgumentNullException for a null value.
        /// </summary>
        public static Task SetAsync(string key, string value)
        {
            ValueFile.Set(file, key, value);
            return Task.CompletedTask;
        }

        public static bool Remove(string key)
        {
            return ValueFile.Remove(file, key);
        }
    }

    /// <summary>
    /// A file of string values by key in the phone's storage folder.
    /// </summary>
    static class ValueFile
    {
        static readonly object gate = new object();

        public static Dictionary<string, string> Read(string name)
        {
            lock (gate)
            {
                string path = PathOf(name);
                return File.Exists(path) ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
            }
        }

        public static void Set(string name, string key, string value)
        {
            lock (gate)
            {
                Dictionary<string, string> values = Read(name);
                values[key] = value;
                File.WriteAllText(PathOf(name), JsonConvert.SerializeObject(values, Formatting.Indented));
            }
        }

        public static bool Remove(string name, string key)
        {
            lock (gate)
            {
                Dictionary<string, string> values = Read(name);
                bool removed = values.Remove(key);
                File.WriteAllText(PathOf(name), JsonConvert.SerializeObject(values, Formatting.Indented));
                return removed;
            }
        }

        static string PathOf(string name)
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), name);
        }
    }
}
