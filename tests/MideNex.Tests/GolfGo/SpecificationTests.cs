/*
 * Compiles each specification's expression and filters a small in-memory array, comparing which
 * items remain. Three courses are bookable, nearby and neither. Two tee times lie before and after
 * any present time of day. The "all" queries must keep everything, and each other query only its
 * matching item.
 */
using System.Linq;
using MideNex.GolfGo.Domain.Entities;
using MideNex.GolfGo.Domain.Entities.Courses.Specifications;
using MideNex.GolfGo.Domain.Entities.TeeTimes;
using MideNex.GolfGo.Domain.Entitites.TeeTimes.Specifications;
using MideNex.Shared.Enums.TeeTimes;
using Xunit;

namespace MideNex.Tests.GolfGo
{
    public class SpecificationTests
    {
        /// <summary>
        /// Only the number, the bookable flag and the nearby flag vary; the other arguments are
        /// filler.
        /// </summary>
        private static Course Course(int number, bool bookable, bool nearby) =>
            new Course(number, "c", null, null, null, null, null, 0, 0, 0, null, 0, 0, 0, AllowedPlayerTypes.NoLimits, bookable, nearby);

        [Fact]
        public void Course_queries_keep_all_the_bookable_or_the_nearby_courses()
        {
            var courses = new[] { Course(1, true, false), Course(2, false, true), Course(3, false, false) };
            // Compiling AsExpression runs the same predicate the specification exposes as an
            // expression, here over a plain array.
            int[] Numbers(LinqBuilder.ISpecification<Course> spec) => courses.Where(spec.AsExpression().Compile()).Select(c => c.CourseNumber).ToArray();

            Assert.Equal(new[] { 1, 2, 3 }, Numbers(new AllCoursesQuery()));
            Assert.Equal(new[] { 1 }, Numbers(new BookableCourses()));
            Assert.Equal(new[] { 2 }, Numbers(new NearbyCoursesQuery()));
        }

        [Fact]
        public void Tee_time_queries_keep_all_or_those_from_the_present_time_of_day()
        {
            // A negative time lies before any time of day and a full day after any, whatever the clock says.
            var teeTimes = new[] { new TeeTime("-00:00:01", "1", null, 0, 9, 18), new TeeTime("1.00:00:00", "2", null, 0, 9, 18) };
            // Each tee time is identified by its first loop, given as "1" and "2" to the
            // constructor.
            int[] Loops(LinqBuilder.ISpecification<TeeTime> spec) => teeTimes.Where(spec.AsExpression().Compile()).Select(t => t.Loops[0]).ToArray();

            Assert.Equal(new[] { 1, 2 }, Loops(new AllTeeTimesQuery()));
            Assert.Equal(new[] { 2 }, Loops(new AllTeeTimesAfterPresentDateTimeQuery()));
        }
    }
}
