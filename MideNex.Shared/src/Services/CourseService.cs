/*
 * Fetches course data from the course API and keeps short-lived copies in the inherited cache.
 * Each caching read checks its key, returns the stored value on a hit, and on a miss calls the
 * API, stores the result with a lifetime and returns it. The keys are "Courses" (one minute),
 * "Course:{id}" (one minute), "CourseInfo:{id}" (ten minutes) and "MyCourses:{memberId}" (five
 * minutes). Adding or removing one of a member's courses first drops that member's cached list, so
 * the next GetMyCoursesAsync fetches it again. FilterCoursesAsync filters the cached full list
 * locally, while SearchCoursesAsync sends the term to the server.
 */
using MideNex.Shared.Helpers;
using MideNex.Shared.Interfaces;
using MideNex.Shared.Interfaces.Services;
using MideNex.Shared.Models.Course;
using MideNex.Shared.Responses;
using MideNex.Shared.Responses.CourseService;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace MideNex.Shared.Services
{
    public class CourseService : BaseService, ICourseService
    {
        #region CTOR

        /// <summary>
        /// Prefix of the per-member key, built as "MyCourses:{memberId}" (member 42 gives
        /// "MyCourses:42"); GetMyCoursesAsync and both modifying methods must build it the same way
        /// or invalidation misses.
        /// </summary>
        private const string MyCoursesKey = "MyCourses";

        public CourseService()
        { }

        public CourseService(IApiHelper apiHelper)
            : base(apiHelper)
        {
        }

        #endregion CTOR

        #region OVERRIDE

        public async Task<List<CourseSummary>> GetCoursesAsync()
        {
            // A hit skips the request entirely; a miss fetches and stores the list for one minute.
            if (await cache.ContainsAsync<List<CourseSummary>>("Courses"))
            {
                return await cache.GetAsync<List<CourseSummary>>("Courses");
            }

            var response = await _apiHelper.MakeGet<GetCoursesResponse>($"/api/course/1.0/GetCourses")
                .ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);

            // Within this minute FilterCoursesAsync reuses the stored list without a request.
            await cache.SetAsync("Courses", response.Course, TimeSpan.FromMinutes(1));

            return response.Course;
        }

        public async Task<List<CourseSummary>> GetLatestCoursesAsync()
        {
            var result = await _apiHelper.MakeGet<GetLatestCoursesResponse>("/api/course/1.0/GetLatestCourses")
                .ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);

            return result.Course;
        }

        public async Task<Models.Course.Course> GetCourseAsync(int id)
        {
            // The id is part of the key (id 7 gives "Course:7"), so each course is cached
            // separately.
            if (await cache.ContainsAsync<Models.Course.Course>(string.Format("Course:{0}", id)))
            {
                return await cache.GetAsync<Models.Course.Course>(string.Format("Course:{0}", id));
            }

            var response = await _apiHelper.MakeGet<GetCourseResponse>("/api/course/1.0/GetCourse", new Dictionary<string, string> { { "Id", id.ToString() } })
                .ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);

            await cache.SetAsync(string.Format("Course:{0}", id), response.Course, TimeSpan.FromMinutes(1));

            return response.Course;
        }

        public async Task<CourseInformation> GetCourseInformationAsync(int id)
        {
            if (await cache.ContainsAsync<CourseInformation>(string.Format("CourseInfo:{0}", id)))
            {
                return await cache.GetAsync<CourseInformation>(string.Format("CourseInfo:{0}", id));
            }

            var response = await _apiHelper.MakeGet<GetCourseInformationResponse>("/api/course/1.0/GetCourseInformation", new Dictionary<string, string> { { "Id", id.ToString() } })
                .ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);

            // Course information has its own key prefix and is kept ten minutes, longer than the
            // course itself.
            await cache.SetAsync(string.Format("CourseInfo:{0}", id), response.CourseInfo, TimeSpan.FromMinutes(10));

            return response.CourseInfo;
        }

        public async Task<List<SearchCourseResult>> SearchCoursesAsync(int memberId, string searchTerm, CancellationToken token)
        {
            // A null term throws NullReferenceException here; the normalized term is what the
            // server receives.
            searchTerm = searchTerm.Trim().ToLower();

            var result = await _apiHelper.MakeGet<SearchCoursesResponse>("/api/course/1.0/SearchCourses", new Dictionary<string, string> { { "SearchTerm", searchTerm } })
                .ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);

            // Cancellation is checked only once the response has arrived; if it was requested by
            // then, OperationCanceledException replaces the result.
            token.ThrowIfCancellationRequested();

            return result.Courses;
        }

        public async Task<List<CourseSummary>> FilterCoursesAsync(string searchTerm, CancellationToken token)
        {
            // Lowercasing both the term and each Name and City makes Contains case-insensitive; "
            // Ams " becomes "ams" and matches a city "Amsterdam".
            searchTerm = searchTerm.Trim().ToLower();

            // Going through GetCoursesAsync means filtering within a minute of the last fetch
            // needs no request.
            var all = await GetCoursesAsync().ConfigureAwait(false);
            token.ThrowIfCancellationRequested();

            // A null list gives an empty result, and an empty term returns the full list
            // unchanged.
            if (all == null)
                return new List<CourseSummary>();

            if (string.IsNullOrEmpty(searchTerm))
                return all;

            // A null Name or City is skipped for that field rather than throwing.
            return all.Where(c =>
                (c.Name != null && c.Name.ToLower().Contains(searchTerm)) ||
                (c.City != null && c.City.ToLower().Contains(searchTerm))).ToList();
        }
        #endregion OVERRIDE

        public async Task AddCourseToMyCourses(int memberId, int courseId)
        {
            // Dropping the member's cached list before posting lets the next GetMyCoursesAsync
            // fetch the updated list; the post result is not inspected.
            await cache.RemoveAsync<GetMyCoursesResponse>(string.Format("{0}:{1}", MyCoursesKey, memberId));
            var result = await _apiHelper.MakePost<BaseResponse>("/api/course/1.0/AddCourseToMyCourses", null, new Dictionary<string, string> { { "courseId", courseId.ToString() } })
                .ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);
        }

        public async Task RemoveCourseFromMyCourses(int memberId, int courseId)
        {
            // Same invalidation as adding, done before the delete request.
            await cache.RemoveAsync<GetMyCoursesResponse>(string.Format("{0}:{1}", MyCoursesKey, memberId));
            var result = await _apiHelper.MakeDelete<BaseResponse>("/api/course/1.0/RemoveCourseFromMyCourses", new Dictionary<string, object> { { "courseId", courseId.ToString() } })
                .ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);
        }

        public async Task<GetMyCoursesResponse> GetMyCoursesAsync(int memberId)
        {
            if (await cache.ContainsAsync<GetMyCoursesResponse>(string.Format("{0}:{1}", MyCoursesKey, memberId)))
            {
                return await cache.GetAsync<GetMyCoursesResponse>(string.Format("{0}:{1}", MyCoursesKey, memberId));
            }

            var response = await _apiHelper.MakeGet<GetMyCoursesResponse>("/api/course/1.0/GetMyCourses")
                .ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);

            // The whole response object is cached, not just its course list.
            await cache.SetAsync(string.Format("{0}:{1}", MyCoursesKey, memberId), response, TimeSpan.FromMinutes(5));

            return response;
        }

        public async Task<GetCountriesResponse> GetCountries(string searchTerm)
        {
            // The term is passed as given, without trimming or lowercasing, and nothing is cached.
            var result = await _apiHelper.MakeGet<GetCountriesResponse>("/api/course/1.0/GetCountries", null, new Dictionary<string, string> { { "Searchterm", searchTerm } }, false)
                .ConfigureAwait(false);

            return result;
        }
    }
}
