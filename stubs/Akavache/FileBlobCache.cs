// Stands in for Akavache's IBlobCache: entries (JSON value, type, creation and expiry time) under their key, kept in one file per cache in the data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using Newtonsoft.Json;
using StandIns;

namespace Akavache
{
    /// <summary>
    /// Entries live in memory under their key, and after each change the whole table is written as
    /// JSON to a temporary file that then replaces the cache's file. Each read and each change
    /// holds a lock on the table.
    /// </summary>
    public interface IBlobCache
    {
        IObservable<Unit> InvalidateAll();
    }

    public interface ISecureBlobCache : IBlobCache
    {
    }

    internal class FileBlobCache : ISecureBlobCache
    {
        private readonly string _path;
        private readonly Dictionary<string, CacheEntry> _entries;

        public FileBlobCache(string name)
        {
            _path = HostSettings.DataFile($"{BlobCache.ApplicationName ?? "blobcache"}.{name}.json");
            _entries = File.Exists(_path)
                ? JsonConvert.DeserializeObject<Dictionary<string, CacheEntry>>(File.ReadAllText(_path))
                : new Dictionary<string, CacheEntry>();
        }

        public IObservable<Unit> InvalidateAll() => Change(() => _entries.Clear());

        internal IObservable<Unit> Insert(string key, string typeName, string json, DateTimeOffset? expiration) =>
            Change(() => _entries[key] = new CacheEntry { TypeName = typeName, Json = json, CreatedAt = DateTimeOffset.Now, ExpiresAt = expiration });

        internal IObservable<Unit> Invalidate(Func<string, CacheEntry, bool> match) =>
            Change(() => { foreach (var key in _entries.Where(e => match(e.Key, e.Value)).Select(e => e.Key).ToList()) _entries.Remove(key); });

        /// <summary>
        /// The entry under the key that has not expired, or null; an expired one is dropped.
        /// </summary>
        internal CacheEntry Get(string key)
        {
            lock (_entries)
            {
                if (_entries.TryGetValue(key, out var entry) && entry.HasExpired)
                    Change(() => _entries.Remove(key));
                return _entries.TryGetValue(key, out entry) ? entry : null;
            }
        }

        internal List<CacheEntry> GetAll(string typeName)
        {
            lock (_entries)
                return _entries.Values.Where(e => e.TypeName == typeName && !e.HasExpired).ToList();
        }

        private IObservable<Unit> Change(Action change)
        {
            lock (_entries)
            {
                change();
                File.WriteAllText(_path + ".tmp", JsonConvert.SerializeObject(_entries, Formatting.Indented));
                File.Move(_path + ".tmp", _path, true);
            }
            return Observable.Return(Unit.Default);
        }
    }

    internal class CacheEntry
    {
        public string TypeName { get; set; }
        public string Json { get; set; }
        public DateTimeOffset CreatedAt { get; set; }
        public DateTimeOffset? ExpiresAt { get; set; }

        [JsonIgnore]
        public bool HasExpired => ExpiresAt != null && ExpiresAt <= DateTimeOffset.Now;
    }
}
