/*
 * Minimal club record holding a name and an optional course number.
 */
namespace MideNex.Shared.Models.Club
{
    public class ClubSummary : BaseModel
    {
        public string Name { get; set; }

        public int? CourseNumber { get; set; }
    }
}
