/*
 * Course lookups and the member's own course list: all courses, the latest ones, one course by id
 * with its information, filtering or searching by term, adding and removing, and countries.
 */
using System.Collections.Generic;
using MideNex.Shared.Models.Course;
using MideNex.Shared.Models.TeeTimes;
using System.Threading.Tasks;
using System.Threading;
using MideNex.Shared.Responses.CourseService;

namespace MideNex.Shared.Interfaces.Services
{
    public interface ICourseService
    {
        Task<List<CourseSummary>> GetCoursesAsync();        
        Task<List<CourseSummary>> GetLatestCoursesAsync();
        Task<Models.Course.Course> GetCourseAsync(int id);
        Task<CourseInformation> GetCourseInformationAsync(int id);
        /// <summary>
        /// The two term searches take a CancellationToken so that a search can be cancelled, and
        /// only SearchCoursesAsync is tied to a member.
        /// </summary>
        Task<List<CourseSummary>> FilterCoursesAsync(string searchTerm, CancellationToken token);
        Task<List<SearchCourseResult>> SearchCoursesAsync(int memberId, string searchTerm, CancellationToken token);
        Task AddCourseToMyCourses(int memberId, int courseId);
        Task RemoveCourseFromMyCourses(int memberId, int courseId);
        Task<GetMyCoursesResponse> GetMyCoursesAsync(int memberId);
        Task<GetCountriesResponse> GetCountries(string searchTerm);
    }
}
