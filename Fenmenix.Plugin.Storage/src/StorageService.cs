using Akavache;
using Nito.AsyncEx.Synchronous;
using Fenmenix.Plugin.Storage.Models;
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;

namespace Fenmenix.Plugin.Storage
{
    public class StorageService
    {
        public StorageService(StorageSettings settings)
        {
            // Only null is rejected here, and a blank AppName is not checked in this constructor.
            if (settings == null)
                throw new Exception("Plugin is not initialized");
            try
            {
                // ApplicationName is static Akavache state, so all StorageService instances share
                // it and the last name assigned wins.
                BlobCache.ApplicationName = settings.AppName;
            }
            catch (Exception ex)
            {
                throw new StorageException("Failed to initialize StorageService", ex);
            }
        }

        /// <summary>
        /// Returns an instance of the BlobCache per the specified <see cref="StorageType"/>
        /// </summary>
        /// <param name="type"></param>
        /// <returns>An instance of the specified IBlobCache</returns>
        IBlobCache GetBlobCacheByType(StorageType type)
        {
            // Any value not listed falls back to UserAccount, the same cache as System.
            switch (type)
            {
                case StorageType.System: return BlobCache.UserAccount;
                case StorageType.App: return BlobCache.LocalMachine;
                case StorageType.Secure: return BlobCache.Secure;
                default: return BlobCache.UserAccount;
            }
        }


        #region Asynchrnous Methods

        /// <summary>
        /// Inserts an object of the specified type using the specified identifier
        /// </summary>
        /// <typeparam name="T">Object type to store</typeparam>
        /// <param name="identifier">Unique object identifier (Blob key)</param>
        /// <param name="objToStore">The object to store</param>
        /// <param name="type">Optional. Cache database to use when inserting the object</param>
        /// <param name="expiration">Optional. Expiration date for this object</param>
        /// <returns></returns>
        public async Task InsertObjectAsync<T>(string identifier, T objToStore, StorageType type = StorageType.System, DateTimeOffset? expiration = null)
        {
            try
            {
                // A null expiration stores the object with no expiry.
                await GetBlobCacheByType(type).InsertObject(identifier, objToStore, expiration).GetAwaiter();
            }
            catch (Exception ex)
            {
                throw new StorageException($"Failed to store object {identifier} of {typeof(T)}", ex);
            }
        }

        /// <summary>
        /// Gets an object of the specified type stored using the specified identifier
        /// </summary>
        /// <typeparam name="T">The type of the object to retrieve</typeparam>
        /// <param name="identifier">The blob key</param>
        /// <param name="type">The cache type to use when fetching the object</param>
        /// <returns>A task containing the requested object</returns>
        public async Task<T> GetObjectAsync<T>(string identifier, StorageType type = StorageType.System)
        {
            try
            {
                // A missing key is reported as StorageException, and any other error propagates as
                // it is.
                return await GetBlobCacheByType(type).GetObject<T>(identifier).ToTask().ConfigureAwait(false);
            }
            catch (KeyNotFoundException ex)
            {
                throw new StorageException($"Object not found {identifier} of {typeof(T)}", ex);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public T GetObject<T>(string identifier, StorageType type = StorageType.System)
        {
            T ret = default(T);
            // The work runs on the thread pool and the caller blocks until it finishes, so the
            // async body never resumes on the caller's context. A failure surfaces as the thrown
            // exception, not as an AggregateException.
            Task.Run(async () => ret = await this.GetObjectAsync<T>(identifier, type)).WaitAndUnwrapException();
            return ret;
        }

        /// <summary>
        /// Removes the object of the specified type stored using the specified identifier
        /// </summary>
        /// <typeparam name="T">The type of the object to remove</typeparam>
        /// <param name="identifier">The blob key</param>
        /// <param name="type">The cache type to use when removing the object</param>
        /// <returns>Task representing removal completion</returns>
        public async Task InvalidateObjectAsync<T>(string identifier, StorageType type = StorageType.System)
        {
            try
            {
                await GetBlobCacheByType(type).InvalidateObject<T>(identifier).ToTask().ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                throw new StorageException($"Unable to remove {identifier} of {typeof(T)}", ex);
            }
        }

        /// <summary>
        /// Invalidates all objects of the specified type from the Storage Service
        /// </summary>
        /// <typeparam name="T">The type of object to invalidate</typeparam>
        /// <param name="type">The cache database to invalidate</param>
        /// <returns>Task representing invalidation completion</returns>
        public async Task InvalidateAllObjectsAsync<T>(StorageType type = StorageType.System)
        {
            try
            {
                // Only entries stored as T are removed, and other types in the same cache are
                // kept.
                await GetBlobCacheByType(type).InvalidateAllObjects<T>().ToTask().ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                throw new StorageException($"Unable to remove objects of {typeof(T)}", ex);
            }
        }

        /// <summary>
        /// Optionally fetches and stores latest data from the specified <see cref="fetchFunction"/>.  If the on disk representation is 
        /// not older than the specified <see cref="fetchUnlessTimePassed"/> TimeSpan, returns the
        /// local object. Otherwise either returns the fetched data or throws an exception if the fetch fails.
        /// </summary>
        /// <typeparam name="T">The object type representation</typeparam>
        /// <param name="key">The unique blob key</param>
        /// <param name="fetchFunction">The function from which to retrieve the data</param>
        /// <param name="type">The cache database in which to retrieve the data</param>
        /// <param name="fetchUnlessTimePassed">Optional. TimeSpan before which the local data will be returned, if available</param>
        /// <returns></returns>
        public async Task<T> FetchLatestAsync<T>(string key, Func<Task<T>> fetchFunction, StorageType type = StorageType.System, TimeSpan? fetchUnlessTimePassed = null)
        {
            try
            {
                // if within threshold, return local copy
                if (fetchUnlessTimePassed != null)
                {
                    // If nothing is stored under the key, a read here throws and the empty catch
                    // sends control to a fresh fetch.
                    var createdAt = await GetBlobCacheByType(type).GetObjectCreatedAt<T>(key).ToTask().ConfigureAwait(false);
                    // With a 10 minute window, an entry made 4 minutes ago is served from the
                    // cache and one made 11 minutes ago is refetched. An age exactly equal to the
                    // window still counts as fresh.
                    if (!(DateTimeOffset.Now - createdAt > fetchUnlessTimePassed.Value))
                        return await GetObjectAsync<T>(key, type).ConfigureAwait(false);
                }
            }
            catch
            {
                // fetch and store newly on any read error
            }

            try
            {
                // Fetch and store failures both become StorageException, and a stale cached copy
                // is never returned as a fallback.
                return await FetchAndStoreAsync(key, fetchFunction, type).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                throw new StorageException("Failed to retrieve data", e);
            }
        }

        /// <summary>
        /// Fetches and stores the specified data
        /// </summary>
        /// <typeparam name="T">The data object type representation</typeparam>
        /// <param name="key">The unique blob key</param>
        /// <param name="fetchFunction">The data retrieval function</param>
        /// <param name="type">The cache database in which to store the data</param>
        /// <returns></returns>
        private async Task<T> FetchAndStoreAsync<T>(string key, Func<Task<T>> fetchFunction, StorageType type = StorageType.System)
        {
            // The fetch completes before anything is written, so a failed fetch leaves the
            // existing entry in place.
            var result = await fetchFunction().ConfigureAwait(false);
            // The fresh copy is stored without an expiration, whatever window the caller passed.
            await GetBlobCacheByType(type).InsertObject(key, result).ToTask().ConfigureAwait(false);
            return result;
        }

        /// <summary>
        /// Get all objects for the specified type T that are stored.
        /// </summary>
        /// <typeparam name="T">The type of the object to retrieve</typeparam>
        /// <param name="type">The cache type to use when fetching the object</param>
        /// <returns>A task containing an IEnumerable of T</returns>
        public async Task<IEnumerable<T>> GetAllObjectsAsync<T>(StorageType type = StorageType.System)
        {
            try
            {
                return await GetBlobCacheByType(type).GetAllObjects<T>().GetAwaiter();
            }
            catch (KeyNotFoundException ex)
            {
                throw new StorageException($"No objects found of type {typeof(T)}", ex);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #endregion


        #region Synchrnous Methods

        public void InsertObject<T>(string identifier, T objToStore, StorageType type = StorageType.System, DateTimeOffset? expiration = null)
        {
            // This blocks like GetObject, and errors arrive as the StorageException thrown by
            // InsertObjectAsync.
            Task.Run(async () => await this.InsertObjectAsync(identifier, objToStore, type, expiration)).WaitAndUnwrapException();
        }

        #endregion

        #region Cache Methods

        /// <summary>
        /// Invalidate all objects in the specified cache database
        /// </summary>
        /// <param name="type">The cache database to invalidate</param>
        /// <returns>Task representing invalidation completion</returns>
        public async Task InvalidateAllAsync(StorageType type = StorageType.System)
        {
            // This clears every entry in the chosen cache, of all types. Errors are not wrapped in
            // StorageException here.
            await GetBlobCacheByType(type).InvalidateAll().GetAwaiter();
        }

        #endregion

    }
}
