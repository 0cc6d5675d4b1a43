/*
 * Holds the database file name passed to IStorageService.Setup.
 */
namespace Fenmenix.Plugin.Storage.SQLite
{
    public class StorageSettings
    {
        public string DatabaseFileName { get; set; }
    }
}
