/*
 * Tests StorageService's fetch-with-cache-window behaviour, how it handles a failed fetch, and the
 * separation between storage types. Fetch counts its calls, so each test can show whether the
 * stored copy was used.
 */
using System;
using System.Threading.Tasks;
using Fenmenix.Plugin.Storage;
using Fenmenix.Plugin.Storage.Models;
using Xunit;

namespace MideNex.Tests.Storage
{
    public class StorageServiceTests
    {
        private readonly StorageService _storage = new StorageService(new StorageSettings { AppName = "MideNexTests" });
        private int _fetches;

        /// <summary>
        /// xUnit builds a new instance for each test, so clearing all three stores here makes every
        /// test start empty.
        /// </summary>
        public StorageServiceTests()
        {
            foreach (var type in new[] { StorageType.System, StorageType.App, StorageType.Secure })
                _storage.InvalidateAllAsync(type).Wait();
        }

        private Task<string> Fetch() { _fetches++; return Task.FromResult("fresh"); }

        /// <summary>
        /// With a 3600-second window, the 20 ms-old copy is served and no fetch runs. With a zero
        /// window or no window, the service fetches once and overwrites the stored value.
        /// </summary>
        [Theory]
        [InlineData(3600, "stored", 0)]
        [InlineData(0, "fresh", 1)]
        [InlineData(null, "fresh", 1)]
        public async Task FetchLatest_serves_the_stored_copy_only_within_the_window_and_stores_what_it_fetches(int? windowSeconds, string expected, int fetches)
        {
            await _storage.InsertObjectAsync("k", "stored", StorageType.App);
            // This delay makes the stored copy strictly older than a zero window.
            await Task.Delay(20);

            var value = await _storage.FetchLatestAsync("k", Fetch, StorageType.App, windowSeconds.HasValue ? TimeSpan.FromSeconds(windowSeconds.Value) : (TimeSpan?)null);

            Assert.Equal((expected, fetches), (value, _fetches));
            Assert.Equal(expected, await _storage.GetObjectAsync<string>("k", StorageType.App));
        }

        [Fact]
        public async Task FetchLatest_fetches_when_nothing_is_stored_and_a_failed_fetch_keeps_the_stored_copy()
        {
            Assert.Equal("fresh", await _storage.FetchLatestAsync("k", Fetch, StorageType.System, TimeSpan.FromHours(1)));

            // The failing fetch comes back wrapped in a StorageException, and "fresh" from the
            // first call stays stored in the default store, which the System store holds.
            await Assert.ThrowsAsync<StorageException>(() => _storage.FetchLatestAsync<string>("k", () => throw new InvalidOperationException()));

            Assert.Equal("fresh", await _storage.GetObjectAsync<string>("k"));
        }

        [Fact]
        public void Each_storage_type_is_its_own_store_and_an_unknown_type_reads_the_system_store()
        {
            _storage.InsertObject("k", "v", StorageType.System);

            // Casting 99 makes a type with no named member, which falls back to the System store.
            Assert.Equal("v", _storage.GetObject<string>("k", (StorageType)99));
            Assert.Throws<StorageException>(() => _storage.GetObject<string>("k", StorageType.App));
            Assert.Throws<StorageException>(() => _storage.GetObject<string>("k", StorageType.Secure));
        }
    }
}
