// Stands in for Xamarin.Essentials AppInfo and VersionTracking: the app version comes from the setting MIDENEX_APP_VERSION, the versions seen are kept in the data folder.
using StandIns;

namespace Xamarin.Essentials
{
    public static class AppInfo
    {
        public static string VersionString => HostSettings.Get(HostSettings.AppVersion, "1.2.4");
    }

    public static class VersionTracking
    {
        private const string FileName = "versiontracking.json";

        public static string CurrentVersion => AppInfo.VersionString;

        /// <summary>
        /// Adds the current version to the versions this install has run, as the phone keeps them
        /// across starts.
        /// </summary>
        public static void Track()
        {
            var versions = HostSettings.Read(FileName, "Versions");
            if (versions == null || !("|" + versions + "|").Contains("|" + CurrentVersion + "|"))
                HostSettings.Write(FileName, "Versions", versions == null ? CurrentVersion : versions + "|" + CurrentVersion);
        }
    }
}
