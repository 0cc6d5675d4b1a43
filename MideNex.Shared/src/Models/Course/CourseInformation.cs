/*
 * Plain record of a course's name, phone, email address and description.
 */
namespace MideNex.Shared.Models.Course
{
    public class CourseInformation 
    {
        public string Name { get; set; }
        public string Phone { get; set; }
        public string EmailAddress { get; set; }
        public string Description { get; set; }
    }
}
