/*
 * A course the member has linked, with club, course and course number ids and an optional last
 * played time.
 */
using System;
using System.Runtime.Serialization;
using MideNex.Shared.Extensions;

namespace MideNex.Shared.Models.Course
{
    public class MyCourse
    {
        public int ClubId { get; set; }

        public int CourseId { get; set; }

        public string Name { get; set; }

        public DateTime? LastPlayedOn { get; set; }

        public int CourseNumber { get; set; }

        /// <summary>
        /// The nullable LastPlayedOn is passed through UtcToLocal once deserialization finishes.
        /// </summary>
        [OnDeserialized]
        internal void OnDeserializedMethod(StreamingContext context)
        {
            this.LastPlayedOn = this.LastPlayedOn.UtcToLocal();
        }
    }
}
