namespace Fenmenix.Plugin.Storage
{
    /// <summary>
    /// AppName must be non-blank for CrossStorageService to count as initialized.
    /// </summary>
    public class StorageSettings
    {
        /// <summary>
        /// Gets or sets the app database name
        /// </summary>
        public string AppName { get; set; }
    }
}
