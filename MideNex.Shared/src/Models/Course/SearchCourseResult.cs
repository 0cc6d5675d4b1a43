/*
 * One course search hit: id, name, city and number, and whether it is already added.
 */
namespace MideNex.Shared.Models.Course
{
    public class SearchCourseResult
    {
        public int CourseId { get; set; }

        public string Name { get; set; }

        public bool IsAdded { get; set; }

        public string City { get; set; }

        public int CourseNumber { get; set; }
    }
}
