/*
 * Per-hole score whose derived flags compare strokes against the hole's par; every flag but
 * IsHoleInOne reads Hole, so Hole must be set before they are read.
 */
using MideNex.Shared.Models.Course;
using Newtonsoft.Json;

namespace MideNex.Shared.Models.ScoreCard
{
    public class Score : BaseModel
    {
        public Hole Hole { get; set; }
        public int NumberOfStrokes { get; set; }
        
        public int AdjustedStrokes { get; set; }
        
        public int Stableford { get; set; }

        public bool IsBirdie => !IsHoleInOne && (Hole.Par - NumberOfStrokes == 1);

        /// <summary>
        /// A hole-in-one overrides the other flags: par 3 with 1 stroke gives 3-1=2, yet IsEagle is
        /// false because IsHoleInOne is true.
        /// </summary>
        public bool IsEagle => !IsHoleInOne && Hole.Par - NumberOfStrokes == 2;

        /// <summary>
        /// Par 5 with 2 strokes gives 5-2=3 and counts; par 4 with 1 stroke also gives 3 but is a
        /// hole-in-one, so it does not.
        /// </summary>
        public bool IsAlbatros => !IsHoleInOne && (Hole.Par == 4 || Hole.Par == 5) && Hole.Par - NumberOfStrokes == 3;

        public bool IsHoleInOne => NumberOfStrokes == 1;
    }
}
