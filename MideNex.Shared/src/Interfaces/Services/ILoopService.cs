/*
 * Fetches one loop, identified by its course id and loop id.
 */
using MideNex.Shared.Models.Course;
using System.Threading.Tasks;

namespace MideNex.Shared.Interfaces.Services
{
    public interface ILoopService
    {
        Task<Loop> GetLoop(int courseId, int loopId);
    }
}
