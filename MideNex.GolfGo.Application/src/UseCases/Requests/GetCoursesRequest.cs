/*
 * Bundles the course search inputs that GetCoursesUseCase forwards to the booking service: a
 * LinqBuilder specification, a search term and three optional filters.
 */
using System.Collections.Generic;
using LinqBuilder;
using MideNex.GolfGo.Domain.Entities;
using MideNex.Shared.Domain;
using MideNex.Shared.Domain.Entities;

namespace MideNex.GolfGo.Application.UseCases.Requests
{
    public class GetCoursesRequest : IRequest<BaseResponse<List<Course>>>
    {
        public readonly ISpecification<Course> Query;
        public readonly string SearchTerm;
        /// <summary>
        /// A null value means the filter was not given. How a null filter is handled is left to the
        /// booking service.
        /// </summary>
        public readonly int? Holes;
        public readonly int? CityId;
        public readonly int? CourseId;

        public GetCoursesRequest(ISpecification<Course> query, string searchTerm, int? holes, int? cityId, int? courseId)
        {
            Query = query;
            SearchTerm = searchTerm;
            Holes = holes;
            CityId = cityId;
            CourseId = courseId;
        }
    }
}
