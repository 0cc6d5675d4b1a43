/*
 * Fetches one course with its details from the booking service by course number and wraps it in a
 * BaseResponse. The course number is passed through unchecked, and a null course from the service
 * is returned as a success. Only an exception becomes an error response.
 */
using System;
using System.Threading.Tasks;
using MideNex.Common.Attributes;
using MideNex.GolfGo.Application.Contracts;
using MideNex.GolfGo.Application.UseCases.Requests;
using MideNex.GolfGo.Domain.Contracts.Services;
using MideNex.GolfGo.Domain.Entities;
using MideNex.Shared.Domain;

namespace MideNex.GolfGo.Application.UseCases
{
    [RegisterInterfaceAsDynamic]
    public class GetCourseDetailsUseCase : IGetCourseDetailsUseCase
    {
        private readonly IBookingService _bookingService;

        public GetCourseDetailsUseCase(IBookingService bookingService)
        {
            _bookingService = bookingService;
        }

        public async Task<BaseResponse<Course>> Do(GetCourseDetailsRequest message)
        {
            try
            {
                var result = await _bookingService.GetCourseWithDetails(message.CourseNumber).ConfigureAwait(false);
                return new BaseResponse<Course>(result);
            }
            catch (Exception e)
            {
                return new BaseResponse<Course>(e);
            }
        }
    }
}
