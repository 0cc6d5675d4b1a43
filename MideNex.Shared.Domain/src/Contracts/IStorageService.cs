/*
 * Contract for storing, reading, expiring and invalidating typed objects by string key across
 * System, App and Secure partitions; every member falls back to System when no storage type is
 * passed.
 */
using MideNex.Shared.Domain.Entities;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MideNex.Shared.Domain.Contracts
{
    public interface IStorageService
    {
        Task InsertObjectAsync<T>(string identifier, T objToStore, StorageType type = StorageType.System, DateTimeOffset? expiration = null);
        void InsertObject<T>(string identifier, T objToStore, StorageType type = StorageType.System, DateTimeOffset? expiration = null);

        Task<T> GetObjectAsync<T>(string identifier, StorageType type = StorageType.System);
        T GetObject<T>(string identifier, StorageType type = StorageType.System);

        Task InvalidateObjectAsync<T>(string identifier, StorageType type = StorageType.System);

        Task InvalidateAllObjectsAsync<T>(StorageType type = StorageType.System);

        /// <summary>
        /// Takes a key, an asynchronous delegate that produces a T, and an optional time span; how
        /// these three combine is left to the implementing class.
        /// </summary>
        Task<T> FetchLatestAsync<T>(string key, Func<Task<T>> fetchFunction, StorageType type = StorageType.System, TimeSpan? fetchUnlessTimePassed = null);

        Task<IEnumerable<T>> GetAllObjectsAsync<T>(StorageType type = StorageType.System);

        Task InvalidateAllAsync(StorageType type = StorageType.System);
    }
}
