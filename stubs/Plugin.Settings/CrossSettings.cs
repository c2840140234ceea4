// Stand-in for the Xam.Plugins.Settings package (Plugin.Settings): key/value settings kept in a JSON file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings.Abstractions
{
    /// <summary>The settings store the app's Helper.Settings reads and writes.</summary>
    public interface ISettings
    {
        string GetValueOrDefault(string key, string defaultValue);
        bool GetValueOrDefault(string key, bool defaultValue);
        int GetValueOrDefault(string key, int defaultValue);
        double GetValueOrDefault(string key, double defaultValue);
        DateTime GetValueOrDefault(string key, DateTime defaultValue);
        bool AddOrUpdateValue(string key, string value);
        bool AddOrUpdateValue(string key, bool value);
        bool AddOrUpdateValue(string key, int value);
        bool AddOrUpdateValue(string key, double value);
        bool AddOrUpdateValue(string key, DateTime value);
    }
}

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        static readonly ISettings current = new JsonFileSettings();

        public static ISettings Current => current;
    }

    /// <summary>
    /// Values are kept as invariant strings in a JSON object. The file is the one named by the
    /// environment variable DRATALIO_SETTINGS, else settings.json in the user's local data folder;
    /// the variable is read on every call, so a new path starts from that file's values.
    /// </summary>
    class JsonFileSettings : ISettings
    {
        readonly object gate = new object();
        string loadedPath;
        Dictionary<string, string> values = new Dictionary<string, string>();

        /// <summary>
        /// DRATALIO_SETTINGS and this file path belong to the stub alone. The plugin keeps values
        /// in the platform's own preference store (such as SharedPreferences or NSUserDefaults),
        /// not in a file the app can name.
        /// </summary>
        static string FilePath()
        {
            var path = Environment.GetEnvironmentVariable("DRATALIO_SETTINGS");
            if (!string.IsNullOrEmpty(path))
                return path;
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                "Zalvaren.Dratalio.Mobile.App", "settings.json");
        }

        Dictionary<string, string> Values()
        {
            var path = FilePath();
            if (path != loadedPath)
            {
                values = File.Exists(path)
                    ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path)) ?? new Dictionary<string, string>()
                    : new Dictionary<string, string>();
                loadedPath = path;
            }
            return values;
        }

        string Get(string key)
        {
            lock (gate)
                return Values().TryGetValue(key, out var value) ? value : null;
        }

        bool Set(string key, string value)
        {
            lock (gate)
            {
                var all = Values();
                all[key] = value;
                var dir = Path.GetDirectoryName(loadedPath);
                if (!string.IsNullOrEmpty(dir))
                    Directory.CreateDirectory(dir);
                File.WriteAllText(loadedPath, JsonConvert.SerializeObject(all, Formatting.Indented));
                return true;
            }
        }

        public string GetValueOrDefault(string key, string defaultValue) => Get(key) ?? defaultValue;

        public bool GetValueOrDefault(string key, bool defaultValue)
        {
            var s = Get(key);
            return s == null ? defaultValue : bool.Parse(s);
        }

        public int GetValueOrDefault(string key, int defaultValue)
        {
            var s = Get(key);
            return s == null ? defaultValue : int.Parse(s, CultureInfo.InvariantCulture);
        }

        public double GetValueOrDefault(string key, double defaultValue)
        {
            var s = Get(key);
            return s == null ? defaultValue : double.Parse(s, CultureInfo.InvariantCulture);
        }

        public DateTime GetValueOrDefault(string key, DateTime defaultValue)
        {
            var s = Get(key);
            return s == null ? defaultValue : DateTime.Parse(s, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
        }

        public bool AddOrUpdateValue(string key, string value) => Set(key, value);
        public bool AddOrUpdateValue(string key, bool value) => Set(key, value.ToString());
        public bool AddOrUpdateValue(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
        public bool AddOrUpdateValue(string key, double value) => Set(key, value.ToString("R", CultureInfo.InvariantCulture));
        public bool AddOrUpdateValue(string key, DateTime value) => Set(key, value.ToString("o", CultureInfo.InvariantCulture));
    }
}
