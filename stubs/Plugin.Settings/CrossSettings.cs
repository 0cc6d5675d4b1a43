// Stands in for Plugin.Settings (Xam.Plugins.Settings): CrossSettings.Current, its values kept in settings.json in the data folder.
using System.Globalization;
using Plugin.Settings.Abstractions;
using StandIns;

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        public static ISettings Current { get; } = new SettingsImplementation();
    }

    public class SettingsImplementation : ISettings
    {
        private const string FileName = "settings.json";

        public bool GetValueOrDefault(string key, bool defaultValue) =>
            bool.TryParse(HostSettings.Read(FileName, key), out var value) ? value : defaultValue;

        public int GetValueOrDefault(string key, int defaultValue) =>
            int.TryParse(HostSettings.Read(FileName, key), NumberStyles.Integer, CultureInfo.InvariantCulture, out var value) ? value : defaultValue;

        public bool AddOrUpdateValue(string key, bool value)
        {
            HostSettings.Write(FileName, key, value.ToString());
            return true;
        }

        public bool AddOrUpdateValue(string key, int value)
        {
            HostSettings.Write(FileName, key, value.ToString(CultureInfo.InvariantCulture));
            return true;
        }
    }
}
