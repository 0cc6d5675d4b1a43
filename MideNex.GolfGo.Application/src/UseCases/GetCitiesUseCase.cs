/*
 * Returns the cities the booking service finds for the request's search term, wrapped in a
 * BaseResponse. Any exception from the service is caught and returned as an error response. No
 * null or empty check is made, so whatever list the service yields is passed through as a success.
 */
using System;
using System.Threading.Tasks;
using MideNex.Common.Attributes;
using MideNex.GolfGo.Application.Contracts;
using MideNex.GolfGo.Application.UseCases.Requests;
using MideNex.GolfGo.Domain.Contracts.Services;
using MideNex.Shared.Domain;
using MideNex.Shared.Models.TeeTimes;

namespace MideNex.GolfGo.Application.UseCases
{
    [RegisterInterfaceAsDynamic]
    public class GetCitiesUseCase : IGetCitiesUseCase
    {
        private readonly IBookingService _bookingManager;

        public GetCitiesUseCase(IBookingService bookingManager)
        {
            _bookingManager = bookingManager;
        }

        public async Task<BaseResponse<System.Collections.Generic.List<City>>> Do(GetCitiesRequest message)
        {
            try
            {
                return new BaseResponse<System.Collections.Generic.List<City>>(
                    await _bookingManager.GetCities(message.SearchTerm).ConfigureAwait(false));
            }
            catch (Exception e)
            {
                return new BaseResponse<System.Collections.Generic.List<City>>(e);
            }
        }
    }
}
