/*
 * Declares the booking workflow behind the app: searching courses and cities, listing a course's
 * loops and tee times, placing a booking for a profile, and loading one course with details.
 * Course and tee time searches take a LinqBuilder specification next to the plain filters, so
 * callers can pass queries such as BookableCourses or AllTeeTimesAfterPresentDateTimeQuery. The
 * aliases pick the domain Course and TeeTime over the shared model types of the same name.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using LinqBuilder;
using MideNex.GolfGo.Domain.Entities;
using MideNex.GolfGo.Domain.Entitites.Booking;
using MideNex.GolfGo.Domain.Entities.TeeTimes;
using MideNex.Shared.Models;
using MideNex.Shared.Models.TeeTimes;
using Course = MideNex.GolfGo.Domain.Entities.Course;
using TeeTime = MideNex.GolfGo.Domain.Entities.TeeTimes.TeeTime;

namespace MideNex.GolfGo.Domain.Contracts.Services
{
    public interface IBookingService
    {
        Task<List<Course>> GetCourses(ISpecification<Course> query, string searchTerm, int? holes, int? cityId, int? courseId);
        Task<List<City>> GetCities(string searchTerm);
        Task<List<TeeTime>> GetTeeTimes(ISpecification<TeeTime> query, int courseNumber, int loopNumber, int holes, int players, DateTime from, DateTime to);
        Task<IEnumerable<Loop>> GetLoopsOfCourse(int courseNumber);
        Task<string> Book(Booking booking, Profile profile);
        Task<Course> GetCourseWithDetails(int courseNumber);
    }
}
