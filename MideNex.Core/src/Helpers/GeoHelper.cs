using System.Linq;
using System.Threading.Tasks;
using MideNex.Shared.Interfaces.Services;
using MideNex.Shared.Models.Course;
using MvvmCross;

namespace MideNex.Helpers
{
    public static class GeoHelper
    {
        /// <summary>
        /// A course counts as close by when its location is within this distance.
        /// </summary>
        public const double CloseByDistanceInMeters = 2000;

        /// <summary>
        /// The nearest course within CloseByDistanceInMeters of the location, or null.
        /// </summary>
        public static async Task<CourseSummary> GetCourseCloseBy(double latitude, double longitude)
        {
            var courses = await Mvx.IoCProvider.Resolve<ICourseService>().GetCoursesAsync().ConfigureAwait(false);

            return courses?
                .Select(c => new { Course = c, Distance = LocationHelper.CalculateDistanceInMeters(latitude, longitude, c.Latitude, c.Longitude) })
                .Where(c => c.Distance <= CloseByDistanceInMeters)
                .OrderBy(c => c.Distance)
                .Select(c => c.Course)
                .FirstOrDefault();
        }
    }
}
