/*
 * Handles a GetCountriesRequest by passing its search term to the injected ICountryManager and
 * wrapping either the returned countries or any thrown exception in a BaseResponse, so callers
 * receive failures as data rather than as exceptions.
 */
using MideNex.Shared.Domain;
using MideNex.Shared.Models.Course;
using MideNex.Countries.Application.UseCases.Requests;
using System.Collections.Generic;
using System.Threading.Tasks;
using System;
using MideNex.Common.Attributes;
using MideNex.Countries.Application.Contracts.Services;
using MideNex.Countries.Application.Contracts.UseCases;

namespace MideNex.Countries.Application.UseCases
{
    [RegisterInterfaceAsDynamic]
    public class GetCountriesUseCase : IGetCountriesUseCase
    {
        private readonly ICountryManager _countryManager;
        public GetCountriesUseCase(ICountryManager countryManager)
        {
            _countryManager = countryManager;
        }

        async public Task<BaseResponse<IEnumerable<Country>>> Do(GetCountriesRequest message)
        {
            try
            {
                // ConfigureAwait(false) lets the rest of the method resume without the captured
                // synchronization context.
                return new BaseResponse<IEnumerable<Country>>(await _countryManager.GetCountries(message.SearchTerm).ConfigureAwait(false));
            }
            catch (Exception ex)
            {
                // A null message ends up here too, because reading SearchTerm throws inside the
                // try.
                return new BaseResponse<IEnumerable<Country>>(ex);
            }
        }
    }
}
