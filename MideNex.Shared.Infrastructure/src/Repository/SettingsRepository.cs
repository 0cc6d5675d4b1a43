/*
 * Returns one configuration value by looking up a setting's numeric key in a list of key/value
 * properties. The list is read through the storage service, which calls the private fetch method
 * to load it from the configuration service whenever the stored copy has to be refreshed.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using MideNex.Common.Attributes;
using MideNex.Shared.Domain.Contracts;
using MideNex.Shared.Domain.Entities;
using MideNex.Shared.Interfaces.Services;
using MideNex.Shared.Responses.ConfigurationService;

namespace MideNex.Shared.Infrastructure.Repository
{
    [RegisterInterfaceAsLazySingleton]
    public class SettingsRepository : ISettingsRepository
    {
        private readonly IConfigurationService _configurationService;
        private readonly IStorageService _storageService;

        public SettingsRepository(IConfigurationService configurationService, IStorageService storageService)
        {
            _configurationService = configurationService;
            _storageService = storageService;
        }

        public async Task<string> GetSetting(Setting setting)
        {
            // Cached under the "settings" key in the persistent System storage; the remote list is fetched
            // again only when the stored copy is older than two hours.
            var config = await _storageService
                .FetchLatestAsync<ReadOnlyCollection<Property>>("settings", GetRemoteSettings, StorageType.System, TimeSpan.FromHours(2))
                .ConfigureAwait(false);

            // The setting is compared by its integer enum value, so each enum member's number has
            // to equal the key used in the remote list.
            return config.FirstOrDefault(c => c.Key == (int)setting).Value;
        }

        /// <summary>
        /// Passed to the storage service as its loader, so the storage service decides when this
        /// runs.
        /// </summary>
        private async Task<ReadOnlyCollection<Property>> GetRemoteSettings()
        {
            return await _configurationService.GetConfigAsync().ConfigureAwait(false);
        }
    }
}
