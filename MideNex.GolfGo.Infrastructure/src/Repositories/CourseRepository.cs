/*
 * Wraps a storage service to save and load one Course object, with both methods pointed at the
 * same secure-storage entry and the read side turning failures into null.
 */
using System.Threading.Tasks;
using MideNex.Common.Attributes;
using MideNex.Shared.Domain.Contracts;
using MideNex.GolfGo.Domain.Contracts.Repositories;
using MideNex.GolfGo.Domain.Entities;
using System;
using MideNex.Shared.Domain.Entities;

namespace MideNex.GolfGo.Infrastructure.Repositories
{
    /// <summary>
    /// Keeps a single chosen course in secure local storage under one fixed key.
    /// </summary>
    [RegisterInterfaceAsLazySingleton]
    public class CourseRepository : ICourseRepository
    {
        private readonly IStorageService _storage;
        /// <summary>
        /// Both methods use this key, so the course StoreCourse writes is what GetCourse reads
        /// next.
        /// </summary>
        private const string _courseKey = "course";

        public CourseRepository(IStorageService storage)
        {
            _storage = storage;
        }

        public async Task<Course> GetCourse()
        {
            // Starts as null so that any exception thrown by the storage read leaves it null, and
            // callers get null rather than an error.
            Course course = null;
            try
            {
                course = await _storage.GetObjectAsync<Course>(CourseRepository._courseKey, StorageType.Secure).ConfigureAwait(false);
            }
            catch
            {
            }

            return course;
        }

        /// <summary>
        /// Overwrites the previously stored course.
        /// </summary>
        public async Task StoreCourse(Course course)
        {
            await _storage.InsertObjectAsync(CourseRepository._courseKey, course, StorageType.Secure).ConfigureAwait(false);
        }
    }
}
