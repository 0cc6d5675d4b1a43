/*
 * Carries the search term to the countries use case, and its IRequest type argument names the
 * response type.
 */
using MideNex.Shared.Domain;
using MideNex.Shared.Models.Course;
using System.Collections.Generic;

namespace MideNex.Countries.Application.UseCases.Requests
{
    public class GetCountriesRequest : IRequest<BaseResponse<IEnumerable<Country>>>
    {
        /// <summary>
        /// Set only by the constructor, which does not check it for null.
        /// </summary>
        public string SearchTerm { get; private set; }

        public GetCountriesRequest(string searchTerm)
        {
            SearchTerm = searchTerm;
        }
    }
}
