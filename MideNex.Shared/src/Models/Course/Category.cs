/*
 * One category within a loop: its index, course and slope ratings, a playing handicap, its holes
 * and a qualifying flag.
 */
using System.Collections.Generic;

namespace MideNex.Shared.Models.Course
{
    public class Category : BaseModel
    {
        public int CategoryIndex { get; set; }

        public double CourseRating { get; set; }

        public int SlopeRating { get; set; }

        public int PlayingHandicap { get; set; }

        public List<Hole> Holes { get; set; }

        public bool IsQualifying { get; set; }
    }
}
