/*
 * Queries tee times from the booking service and returns the list in a BaseResponse. It forwards
 * the request's specification, course number, loop number, hole count, player count and From/To
 * range in that order. No argument is checked here, so a From later than To, or a zero player
 * count, reaches the service unchanged. Exceptions become an error response.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MideNex.Common.Attributes;
using MideNex.GolfGo.Application.Contracts;
using MideNex.GolfGo.Application.UseCases.Requests;
using MideNex.GolfGo.Domain.Contracts.Services;
using MideNex.GolfGo.Domain.Entities.TeeTimes;
using MideNex.Shared.Domain;

namespace MideNex.GolfGo.Application.UseCases
{
    [RegisterInterfaceAsDynamic]
    public class GetTeeTimesUseCase : IGetTeeTimesUseCase
    {
        private readonly IBookingService _bookingManager;

        public GetTeeTimesUseCase(IBookingService bookingManager)
        {
            _bookingManager = bookingManager;
        }

        public async Task<BaseResponse<List<TeeTime>>> Do(GetTeeTimesRequest message)
        {
            try
            {
                return new BaseResponse<List<TeeTime>>(await _bookingManager
                    .GetTeeTimes(message.Query, message.CourseNumber, message.LoopNumber, message.Holes,
                        message.Players, message.From, message.To).ConfigureAwait(false));
            }                
            catch (Exception e)
            {
                return new BaseResponse<List<TeeTime>>(e);
            }
        }
    }
}
