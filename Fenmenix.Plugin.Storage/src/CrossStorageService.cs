/*
 * Holds one process-wide StorageService, built lazily from the StorageSettings passed to
 * Initialize. Initialize needs a non-blank AppName before Current is first read, or creation
 * throws; with PublicationOnly that failure is not cached, so a later read retries. Assigning
 * Current replaces the lazy with one returning the given instance.
 */
using System;

namespace Fenmenix.Plugin.Storage
{
    /// <summary>
    /// Cross platform StorageService implemenations
    /// </summary>
    public class CrossStorageService
    {
        static Lazy<StorageService> implementation = new Lazy<StorageService>(() => CreateStorage(), System.Threading.LazyThreadSafetyMode.PublicationOnly);

        /// <summary>
        /// True only when settings exist and AppName has non-whitespace text, so an AppName of "  "
        /// still counts as uninitialized.
        /// </summary>
        public static bool IsInitialized => Settings != null && !string.IsNullOrWhiteSpace(Settings.AppName);

        /// <summary>
        /// Current storage service to use
        /// </summary>
        public static StorageService Current
        {
            get
            {
                var ret = implementation.Value;
                // Null only comes from a null assigned through the setter, since CreateStorage
                // either returns a new service or throws.
                if (ret == null)
                {
                    throw NotImplementedInReferenceAssembly();
                }
                return ret;
            }
            set
            {
                implementation = new Lazy<StorageService>(() => value);
            }
        }

        static StorageService CreateStorage()
        {
            if (!IsInitialized)
                throw new Exception("Plugin is not initialized");
            return new StorageService(Settings);
        }

        public static StorageSettings Settings { get; private set; }

        public static void Initialize(StorageSettings settings)
        {
            Settings = settings;
        }


        public static bool IsSupported
        {
            get { return implementation.Value != null; }
        }

        internal static Exception NotImplementedInReferenceAssembly()
        {
            return new NotImplementedException("This functionality is not implemented in the portable version of this assembly.  You should reference the NuGet package from your main application project in order to reference the platform-specific implementation.");
        }
    }
}
