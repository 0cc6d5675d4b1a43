/*
 * Handles a GetCountriesRequest asynchronously and answers with a BaseResponse carrying the
 * countries as Country items.
 */
using System.Collections.Generic;
using MideNex.Countries.Application.UseCases.Requests;
using MideNex.Shared.Domain;
using MideNex.Shared.Models.Course;

namespace MideNex.Countries.Application.Contracts.UseCases
{
    public interface IGetCountriesUseCase : IAsyncRequestHandler<GetCountriesRequest, BaseResponse<IEnumerable<Country>>>
    {
    }
}
