namespace Fenmenix.Plugin.Storage.Models
{
    /// <summary>
    /// An enumeration representing the various cache databses to which we have
    /// access in Xamarin.  This includes a user-level cache, system-level cache,
    /// and a secure cache.
    /// </summary>
    public enum StorageType
    {
        /// <summary>
        /// StorageService maps System to UserAccount, App to LocalMachine and Secure to Secure.
        /// </summary>
        System,
        App,
        Secure
    }
}
