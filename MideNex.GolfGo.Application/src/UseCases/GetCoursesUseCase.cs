/*
 * Searches courses through the booking service and returns the resulting list in a BaseResponse.
 * It forwards the request's specification, search term, hole count, city id and course id
 * unchanged. The optional filters are nullable ints passed as they are, so the service decides
 * what a null means. Exceptions become an error response.
 */
using System;
using System.Collections.Generic;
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
    public class GetCoursesUseCase : IGetCoursesUseCase
    {
        private readonly IBookingService _bookingManager;

        public GetCoursesUseCase(IBookingService bookingManager)
        {
            _bookingManager = bookingManager;
        }

        public async Task<BaseResponse<List<Course>>> Do(GetCoursesRequest message)
        {
            try
            {
                var result = await _bookingManager
                    .GetCourses(message.Query, message.SearchTerm, message.Holes, message.CityId, message.CourseId)
                    .ConfigureAwait(false);   
                return new BaseResponse<List<Course>>(result);
            }
            catch (Exception e)
            {
                return new BaseResponse<List<Course>>(e);
            }
        }
    }
}
