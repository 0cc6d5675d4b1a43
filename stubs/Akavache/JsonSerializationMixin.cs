// Stands in for Akavache's object extensions on IBlobCache: objects go in and out as JSON (Json.NET), each observable gives one value and completes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Akavache
{
    public static class JsonSerializationMixin
    {
        // As the library does, a DateTime is stored as UTC (an unspecified one taken as local time) and read back as UTC.
        private static readonly JsonSerializerSettings _settings = new JsonSerializerSettings
            { DateTimeZoneHandling = DateTimeZoneHandling.Utc, Converters = { new IsoDateTimeConverter { DateTimeStyles = DateTimeStyles.AdjustToUniversal } } };

        public static IObservable<Unit> InsertObject<T>(this IBlobCache blobCache, string key, T value, DateTimeOffset? absoluteExpiration = null) =>
            Store(blobCache).Insert(key, typeof(T).FullName, JsonConvert.SerializeObject(value, _settings), absoluteExpiration);

        public static IObservable<T> GetObject<T>(this IBlobCache blobCache, string key)
        {
            var entry = Store(blobCache).Get(key);
            return entry == null
                ? Observable.Throw<T>(new KeyNotFoundException($"The given key '{key}' was not present in the cache."))
                : Observable.Return(JsonConvert.DeserializeObject<T>(entry.Json, _settings));
        }

        public static IObservable<DateTimeOffset?> GetObjectCreatedAt<T>(this IBlobCache blobCache, string key) =>
            Observable.Return(Store(blobCache).Get(key)?.CreatedAt);

        public static IObservable<IEnumerable<T>> GetAllObjects<T>(this IBlobCache blobCache) =>
            Observable.Return(Store(blobCache).GetAll(typeof(T).FullName).Select(e => JsonConvert.DeserializeObject<T>(e.Json, _settings)).ToList().AsEnumerable());

        public static IObservable<Unit> InvalidateObject<T>(this IBlobCache blobCache, string key) =>
            Store(blobCache).Invalidate((k, e) => k == key);

        public static IObservable<Unit> InvalidateAllObjects<T>(this IBlobCache blobCache) =>
            Store(blobCache).Invalidate((k, e) => e.TypeName == typeof(T).FullName);

        private static FileBlobCache Store(IBlobCache blobCache) => (FileBlobCache)blobCache;
    }
}
