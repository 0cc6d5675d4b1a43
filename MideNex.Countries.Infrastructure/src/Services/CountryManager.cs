/*
 * Looks up countries for a search term by passing it to the injected course service and returning
 * the Countries collection from its response.
 */
using MideNex.Common.Attributes;
using MideNex.Countries.Application.Contracts.Services;
using MideNex.Shared.Interfaces.Services;
using MideNex.Shared.Models.Course;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MideNex.Countries.Infrastructure.Services
{
    [RegisterInterfaceAsDynamic]
    public class CountryManager : ICountryManager
    {
        private readonly ICourseService _courseService;

        public CountryManager(ICourseService courseService)
        {
            _courseService = courseService;
        }

        public async Task<IEnumerable<Country>> GetCountries(string searchTerm)
        {
            // Only the Countries property is returned; a null response would throw
            // NullReferenceException here.
            return (await _courseService.GetCountries(searchTerm)).Countries;
        }
    }
}
