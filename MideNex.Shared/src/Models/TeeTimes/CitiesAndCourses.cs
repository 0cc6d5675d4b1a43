/*
 * Pairs a list of cities with a list of courses.
 */
using System.Collections.Generic;

namespace MideNex.Shared.Models.TeeTimes
{
    public class CitiesAndCourses
    {
        public List<City> Cities { get; set; }
        public List<Course> Courses { get; set; }
    }
}
