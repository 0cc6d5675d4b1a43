/*
 * Loads the configuration properties and serves them from the cache until they expire. The cache
 * lifetime is read from the configuration itself.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using MideNex.Shared.Constants;
using MideNex.Shared.Factories;
using MideNex.Shared.Helpers;
using MideNex.Shared.Helpers.Services;
using MideNex.Shared.Interfaces;
using MideNex.Shared.Interfaces.Services;
using MideNex.Shared.Responses.ConfigurationService;

namespace MideNex.Shared.Services
{
    public class ConfigurationService : BaseService, IConfigurationService
    {
        public ConfigurationService()
        {
        }

        public ConfigurationService(IApiHelper apiHelper) : base(apiHelper)
        {

        }

        public async Task<ReadOnlyCollection<Property>> GetConfigAsync()
        {
            // The same fixed key is used for every lookup and store.
            var cacheKey = "MideNex.Shared.Services.Configuration.Settings";
            
            if (await cache.ContainsAsync<ReadOnlyCollection<Property>>(cacheKey).ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait))
            {
                var fromCache = await cache.GetAsync<ReadOnlyCollection<Property>>(cacheKey).ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);
                
                return fromCache;
            }

            // The request is made with the trailing flag false.
            var response = await _apiHelper.MakeGet<GetConfigResponse>(
                $"/api/Configuration/1.0/GetConfig",
                null, 
                null,
                false);

            // The property with Key 1 gives the cache lifetime in seconds, with "300" (five
            // minutes) used when it is absent. For example, "600" caches for ten minutes. A value
            // that is not an integer leaves the result uncached, so the next call fetches again.
            if (int.TryParse(response.Config.FirstOrDefault(p => p.Key == 1)?.Value ?? "300", out var cacheTimeInSeconds))
            {
                await cache.SetAsync(cacheKey, response.Config, TimeSpan.FromSeconds(cacheTimeInSeconds));
            }
            
            return response.Config;
        }
    }
}
