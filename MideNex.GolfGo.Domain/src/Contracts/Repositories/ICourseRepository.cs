/*
 * Declares asynchronous storage that holds a single course, read without any key and stored whole.
 */
using MideNex.GolfGo.Domain.Entities;
using System.Threading.Tasks;

namespace MideNex.GolfGo.Domain.Contracts.Repositories
{
    public interface ICourseRepository
    {
        Task<Course> GetCourse();
        Task StoreCourse(Course course);
    }
}
