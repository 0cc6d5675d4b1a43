/*
 * Returns the loops of one course, as the booking service gives them for the request's course
 * number, wrapped in a BaseResponse. The sequence is wrapped as returned, without being
 * materialised. If the service yields a lazily evaluated IEnumerable, any error during enumeration
 * surfaces later, outside this method's catch.
 */
using System;
using System.Collections.Generic;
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
    public class GetLoopsOfCourseUseCase : IGetLoopsOfCourseUseCase
    {
        private readonly IBookingService _bookingManager;

        public GetLoopsOfCourseUseCase(IBookingService bookingManager)
        {
            _bookingManager = bookingManager;
        }
        
        public async Task<BaseResponse<IEnumerable<Loop>>> Do(GetLoopsOfCourseRequest message)
        {
            try
            {
                return new BaseResponse<IEnumerable<Loop>>
                    (await _bookingManager.GetLoopsOfCourse(message.CourseNumber).ConfigureAwait(false));
            }
            catch (Exception e)
            {
                return new BaseResponse<IEnumerable<Loop>>(e);
            }
        }
    }
}
