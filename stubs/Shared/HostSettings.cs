// Stands in for the phone's own state: the settings (environment variables) that the stand-ins in stubs/ read, and the one data folder where they keep what a phone keeps.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace StandIns
{
    internal static class HostSettings
    {
        public const string DataFolder = "MIDENEX_DATA";         // folder for settings, secure storage and caches (default ./data)
        public const string AppVersion = "MIDENEX_APP_VERSION";  // app version string (default 1.2.4)
        public const string Location = "MIDENEX_LOCATION";       // "latitude,longitude" of the phone; unset = no fix
        public const string Offline = "MIDENEX_OFFLINE";         // "true" or "1" = no network
        public const string Photo = "MIDENEX_PHOTO";             // image file the camera takes or the gallery picks; unset = cancelled

        private static readonly object _lock = new object();

        public static string Get(string name, string defaultValue = null)
        {
            var value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(value) ? defaultValue : value;
        }

        public static bool IsSet(string name) => Get(name) is string value && (value == "1" || value.Equals("true", StringComparison.OrdinalIgnoreCase));

        public static string DataFile(string fileName)
        {
            var folder = Path.GetFullPath(Get(DataFolder, "data"));
            Directory.CreateDirectory(folder);
            return Path.Combine(folder, fileName);
        }

        public static string Read(string fileName, string key)
        {
            lock (_lock)
                return Load(fileName).TryGetValue(key, out var value) ? value : null;
        }

        public static void Write(string fileName, string key, string value)
        {
            lock (_lock)
            {
                var values = Load(fileName);
                values[key] = value;
                var path = DataFile(fileName);
                File.WriteAllText(path + ".tmp", JsonSerializer.Serialize(values, new JsonSerializerOptions { WriteIndented = true }));
                File.Move(path + ".tmp", path, true);
            }
        }

        private static Dictionary<string, string> Load(string fileName)
        {
            var path = DataFile(fileName);
            return File.Exists(path)
                ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path))
                : new Dictionary<string, string>();
        }
    }
}
