/*
 * Declares the service the countries use case calls to fetch countries for a search term.
 */
using MideNex.Shared.Models.Course;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MideNex.Countries.Application.Contracts.Services
{
    public interface ICountryManager
    {
        Task<IEnumerable<Country>> GetCountries(string searchTerm);
    }
}
