/*
 * Finds one loop of a course by loading the course through GetCourseAsync on a new CourseService
 * and picking the first loop with the given id, throwing LoopNotFoundException when none matches.
 */
using MideNex.Shared.Exceptions;
using MideNex.Shared.Interfaces.Services;
using MideNex.Shared.Models.Course;
using System.Linq;
using System.Threading.Tasks;

namespace MideNex.Shared.Services
{
    public class LoopService : BaseService, ILoopService
    {
        public virtual async Task<Loop> GetLoop(int courseId, int loopId)
        {
            var courseService = new CourseService();
            var course = await courseService.GetCourseAsync(courseId);
            var loop = course.Loops.FirstOrDefault(l => l.Id == loopId);
            if (loop == null)
            {
                // invalid loop
                throw new LoopNotFoundException(courseId, loopId);
            }
            return loop;
        }
    }
}
