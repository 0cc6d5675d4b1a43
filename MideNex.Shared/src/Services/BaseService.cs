/*
 * Base for the service classes: gives them a cache from CacheFactory and an API helper that
 * defaults to a new ApiHelper unless one is injected.
 */
using MideNex.Shared.Factories;
using MideNex.Shared.Helpers.Services;
using MideNex.Shared.Interfaces;

namespace MideNex.Shared.Services
{
    public class BaseService
    {
        protected ICache cache;
        protected readonly IApiHelper _apiHelper = new ApiHelper();

        public BaseService()
        {
            cache = CacheFactory.Create();
        }

        public BaseService(IApiHelper apiHelper) : this()
        {
            _apiHelper = apiHelper;
        }
    }
}
