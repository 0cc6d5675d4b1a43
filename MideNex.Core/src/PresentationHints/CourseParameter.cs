/*
 * Groups the course id, loop, tee and playing handicap so they can be passed together as one
 * navigation parameter.
 */
using MideNex.Shared.Models.Course;

namespace MideNex.PresentationHints
{
    public class CourseParameter
    {
        public int CourseId { get; set; }
        public Loop Loop { get; set; }
        public Shared.Models.TeeWrapper Tee { get; set; }
        public int PlayingHandicap { get; set; }
    }
}
