/*
 * Implements ICache over the injected storage service. SetAsync stores an absolute expiry time
 * computed from a duration. The read methods turn any storage exception into default(T) or false
 * instead of throwing.
 */
using System;
using MideNex.Shared.Interfaces;
using MideNex.Common.Attributes;
using System.Threading.Tasks;
using MvvmCross.IoC;
using MideNex.Shared.Domain.Entities;
using MideNex.Shared.Domain.Contracts;

namespace MideNex
{
    [RegisterInterfaceAsLazySingleton]
    public class Cache : ICache
    {
        /// <summary>
        /// Filled by MvvmCross property injection after construction, not through the constructor.
        /// </summary>
        [MvxInject]
        public IStorageService StorageService { get; set; }

        public async Task SetAsync<T>(string key, T value, TimeSpan duration)
        {
            // The expiry is now plus duration, passed in local time: a 10-minute duration at 12:00
            // UTC becomes 12:10 UTC expressed in the device's local clock.
            var currentTime = DateTimeOffset.UtcNow;

            currentTime = currentTime.Add(duration);

            // Writes with StorageType.System, the store the read, contains and remove methods below
            // use.
            await StorageService.InsertObjectAsync(key, value, StorageType.System, currentTime.LocalDateTime).ConfigureAwait(false);
        }

        public async Task<T> GetAsync<T>(string key)
        {
            try
            {
                return await StorageService.GetObjectAsync<T>(key, StorageType.System).ConfigureAwait(false);
            }
            catch
            {
                return default(T);
            }
        }

        public async Task<bool> ContainsAsync<T>(string key)
        {
            try
            {
                var item = await StorageService.GetObjectAsync<T>(key, StorageType.System).ConfigureAwait(false);

                // A stored value equal to default(T), such as 0 for int, reports false. A null
                // item makes Equals throw, and the catch also turns that into false.
                return !item.Equals(default(T));
            }
            catch
            {
                return false;
            }
        }

        public async Task RemoveAsync<T>(string key)
        {
            // Invalidation happens only when ContainsAsync is true, so entries that report false
            // there are left in place.
            if (await ContainsAsync<T>(key).ConfigureAwait(false))
            {
                await StorageService.InvalidateObjectAsync<T>(key, StorageType.System).ConfigureAwait(false);
            }
        }
    }
}
