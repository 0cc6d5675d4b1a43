/*
 * Adapts a storage plugin to the app's IStorageService. Each method forwards its arguments to
 * CrossStorageService.Current after translating the app's StorageType into the plugin's own enum
 * through ToStoragePluginType. The constructor initializes the plugin with the app name, so that
 * setup is done before any forwarded call on the same instance.
 */
using System;
using Fenmenix.Plugin.Storage;
using Fenmenix.Plugin.Storage.Models;
using MideNex.Common.Attributes;
using MideNex.Shared.Domain.Contracts;
using System.Threading.Tasks;
using System.Collections.Generic;
using MideNex.Shared.Domain.Entities;

namespace MideNex.Services
{
    [RegisterInterfaceAsLazySingleton]
    public class StorageService : IStorageService
    {
        public StorageService()
        {
            CrossStorageService.Initialize(new StorageSettings { AppName = "MideNex" });
        }

        /// <summary>
        /// Every method defaults to System storage when no type is given, so callers that need
        /// another store must pass App or Secure explicitly.
        /// </summary>
        public async Task<T> FetchLatestAsync<T>(string key, Func<Task<T>> fetchFunction, Shared.Domain.Entities.StorageType type = Shared.Domain.Entities.StorageType.System
            , TimeSpan? fetchUnlessTimePassed = null)
        {
            // Passes the key, fetch delegate and optional age limit to the plugin unchanged; only
            // the storage type is translated.
            return await CrossStorageService.Current.FetchLatestAsync(key, fetchFunction, ToStoragePluginType(type), fetchUnlessTimePassed).ConfigureAwait(false);
        }

        public async Task<IEnumerable<T>> GetAllObjectsAsync<T>(Shared.Domain.Entities.StorageType type = Shared.Domain.Entities.StorageType.System)
        {
            return await CrossStorageService.Current.GetAllObjectsAsync<T>(ToStoragePluginType(type)).ConfigureAwait(false);
        }

        /// <summary>
        /// Synchronous counterpart of GetObjectAsync; both read by the same identifier from the
        /// translated store.
        /// </summary>
        public T GetObject<T>(string identifier, Shared.Domain.Entities.StorageType type = Shared.Domain.Entities.StorageType.System)
        {
            return CrossStorageService.Current.GetObject<T>(identifier, ToStoragePluginType(type));
        }

        public async Task<T> GetObjectAsync<T>(string identifier, Shared.Domain.Entities.StorageType type = Shared.Domain.Entities.StorageType.System)
        {
            return await CrossStorageService.Current.GetObjectAsync<T>(identifier, ToStoragePluginType(type)).ConfigureAwait(false);
        }

        /// <summary>
        /// The expiration is forwarded as given, and null is passed through to the plugin
        /// unchanged.
        /// </summary>
        public void InsertObject<T>(string identifier, T objToStore, Shared.Domain.Entities.StorageType type = Shared.Domain.Entities.StorageType.System, DateTimeOffset? expiration = null)
        {
            CrossStorageService.Current.InsertObject(identifier, objToStore, ToStoragePluginType(type), expiration);
        }

        public async Task InsertObjectAsync<T>(string identifier, T objToStore, Shared.Domain.Entities.StorageType type = Shared.Domain.Entities.StorageType.System, DateTimeOffset? expiration = null)
        {
            await CrossStorageService.Current.InsertObjectAsync(identifier, objToStore, ToStoragePluginType(type), expiration).ConfigureAwait(false);
        }

        /// <summary>
        /// Takes no type argument and targets the whole translated store; the generic variants
        /// below add T and, for InvalidateObjectAsync, an identifier.
        /// </summary>
        public async Task InvalidateAllAsync(Shared.Domain.Entities.StorageType type = Shared.Domain.Entities.StorageType.System)
        {
            await CrossStorageService.Current.InvalidateAllAsync(ToStoragePluginType(type)).ConfigureAwait(false);
        }

        public async Task InvalidateAllObjectsAsync<T>(Shared.Domain.Entities.StorageType type = Shared.Domain.Entities.StorageType.System)
        {
            await CrossStorageService.Current.InvalidateAllObjectsAsync<T>(ToStoragePluginType(type)).ConfigureAwait(false);
        }

        public async Task InvalidateObjectAsync<T>(string identifier, Shared.Domain.Entities.StorageType type = Shared.Domain.Entities.StorageType.System)
        {
            // Unlike the other async methods here, this await has no ConfigureAwait(false), so it
            // resumes on the captured context.
            await CrossStorageService.Current.InvalidateObjectAsync<T>(identifier, ToStoragePluginType(type));
        }

        /// <summary>
        /// Maps the app's storage type onto the plugin's enum value by value. Any value not listed
        /// falls through to Secure, so a new app-side type lands in Secure storage unless a branch is
        /// added here.
        /// </summary>
        public Fenmenix.Plugin.Storage.Models.StorageType ToStoragePluginType(Shared.Domain.Entities.StorageType type)
        {
            // Each known value maps to the plugin value of the same name, for example App to App
            // and System to System.
            if (type == Shared.Domain.Entities.StorageType.Secure)
            {
                return Fenmenix.Plugin.Storage.Models.StorageType.Secure;
            }

            if (type == Shared.Domain.Entities.StorageType.App)
            {
                return Fenmenix.Plugin.Storage.Models.StorageType.App;
            }

            if (type == Shared.Domain.Entities.StorageType.System)
            {
                return Fenmenix.Plugin.Storage.Models.StorageType.System;
            }

            return Fenmenix.Plugin.Storage.Models.StorageType.Secure;
        }
    }
}
