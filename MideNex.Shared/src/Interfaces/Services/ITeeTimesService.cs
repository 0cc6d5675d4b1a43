using MideNex.Shared.Models.TeeTimes;
using MideNex.Shared.Responses.TeeTimesService;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace MideNex.Shared.Interfaces.Services
{
    /// <summary>
    /// Service for getting and modifiyng tee times
    /// </summary>
    public interface ITeeTimesService
    {
        /// <summary>
        /// Gets the courses with searchterm and an integration id.
        /// </summary>
        /// <returns>The courses async.</returns>
        /// <param name="searchTerm">Search term.</param>
        /// <param name="holes">Holes.</param>
        /// <param name="cityId">City identifier.</param>
        /// <param name="courseId">Course identifier.</param>
        /// <param name="token">Token to cancel request.</param>
        Task<GetCoursesResponse> GetCoursesAsync(string searchTerm, int holes, int? cityId, int? courseId, CancellationToken token);

        /// <summary>
        /// Gets the tee times async.
        /// </summary>
        /// <returns>The tee times.</returns>
        /// <param name="courseNumber">Course number.</param>
        /// <param name="loopNumber">Loop number.</param>
        /// <param name="holes">Holes.</param>
        /// <param name="players">Players.</param>
        /// <param name="from">From datetime.</param>
        /// <param name="to">To datetime.</param>
        Task<IEnumerable<TeeTime>> GetTeeTimesAsync(int courseNumber, int loopNumber, int holes, int players, DateTime from, DateTime to);

        /// <summary>
        /// Gets the tee times async.
        /// </summary>
        /// <returns>The tee times.</returns>
        /// <param name="courseNumber">Course number.</param>
        /// <param name="loopNumber">Loop number.</param>
        /// <param name="holes">Holes.</param>
        /// <param name="players">Players.</param>
        /// <param name="date">Date.</param>
        [Obsolete("Use GetTeeTimesAsync instead")]
        Task<IEnumerable<TeeTime>> GetTeeTimesExternalAsync(int courseNumber, int loopNumber, int holes, int players, DateTime date);

        /// <summary>
        /// Gets the course with details async.
        /// </summary>
        /// <returns>The course with details async.</returns>
        /// <param name="courseNumber">Course number.</param>
        Task<Course> GetCourseDetailsAsync(int courseNumber);

        /// <summary>
        /// Gets the cities async.
        /// </summary>
        /// <returns>The cities async.</returns>
        /// <param name="searchTerm">Search term.</param>
        [Obsolete("Replaced with GetCitiesAndCoursesAsync")]
        Task<List<City>> GetCitiesAsync(string searchTerm);

        /// <summary>
        /// Gets the cities and courses async.
        /// </summary>
        /// <returns>The cities and courses async.</returns>
        /// <param name="searchTerm">Search term.</param>
        Task<CitiesAndCourses> GetCitiesAndCoursesAsync(string searchTerm);

        /// <summary>
        /// Gets the previous courses async.
        /// </summary>
        /// <returns>The previous courses async.</returns>
        Task<GetPreviousCoursesResponse> GetPreviousCoursesAsync();

        /// <summary>
        /// Posts the tee time async.
        /// </summary>
        /// <returns>The tee time async.</returns>
        /// <param name="bookingInformation">Booking information.</param>
        Task<PostTeeTimeResponse> PostTeeTimeAsync(BookingInformation bookingInformation);

        /// <summary>
        /// Determines whether is tee time available async the specified courseNumber loopNumber holes players timeslot.
        /// </summary>
        /// <returns>The tee time available async.</returns>
        /// <param name="courseNumber">Course number.</param>
        /// <param name="loopNumber">Loop number.</param>
        /// <param name="holes">Holes.</param>
        /// <param name="players">Players.</param>
        /// <param name="timeslot">Timeslot.</param>
        Task<bool> IsTeeTimeAvailableAsync(int courseNumber, int loopNumber, int holes, int players, DateTime timeslot);
    }
}
