/*
 * Holds the search term that GetCitiesUseCase passes to the booking service; a null term is not
 * rejected here.
 */
using System.Collections.Generic;
using MideNex.Shared.Domain;
using MideNex.Shared.Models.TeeTimes;

namespace MideNex.GolfGo.Application.UseCases.Requests
{
    public class GetCitiesRequest : IRequest<BaseResponse<List<City>>>
    {
        public readonly string SearchTerm;

        public GetCitiesRequest(string searchTerm)
        {
            SearchTerm = searchTerm;
        }
    }
}
