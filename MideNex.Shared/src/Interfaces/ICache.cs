/*
 * Async key-value cache, where entries are stored with a lifetime and are read, checked or removed
 * by key and type.
 */
using System;
using System.Threading.Tasks;

namespace MideNex.Shared.Interfaces
{
    public interface ICache
    {
        Task SetAsync<T>(string key, T value, TimeSpan duration);
        Task<T> GetAsync<T>(string key);
        Task<bool> ContainsAsync<T>(string key);
        Task RemoveAsync<T>(string key);

    }
}
