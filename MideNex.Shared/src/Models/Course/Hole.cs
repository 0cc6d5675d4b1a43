/*
 * One hole: par, sort order, stroke index and distance, plus a personal par and a played flag.
 */
namespace MideNex.Shared.Models.Course
{
    public class Hole : BaseModel
    {
        public int Par { get; set; }

        public int SortOrder { get; set; }

        public int StrokeIndex { get; set; }

        public int Distance { get; set; }

        public int PersonalPar { get; set; }

        public bool IsPlayed { get; set; }
    }
}
