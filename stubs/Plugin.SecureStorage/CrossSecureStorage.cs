// Stands in for Plugin.SecureStorage: CrossSecureStorage.Current and the protected-file store it uses on Android, here kept in securestorage.json in the data folder.
using StandIns;

namespace Plugin.SecureStorage
{
    public static class CrossSecureStorage
    {
        public static ProtectedFileImplementation Current { get; } = new ProtectedFileImplementation();
    }

    public class ProtectedFileImplementation
    {
        private const string FileName = "securestorage.json";

        /// <summary>
        /// Set by the Android Setup; the stand-in keeps it but writes the file unencrypted.
        /// </summary>
        public static string StoragePassword { get; set; }

        public string GetValue(string key, string defaultValue = null) => HostSettings.Read(FileName, key) ?? defaultValue;

        public bool SetValue(string key, string value)
        {
            HostSettings.Write(FileName, key, value);
            return true;
        }
    }
}
