/*
 * Timeline entry as received from the service, with social counters and share data. After
 * deserialization the OnDeserialized hook converts Created with UtcToLocal, so entries created in
 * code keep whatever value they were given.
 */
using System;
using MideNex.Shared.Enums.Timeline;
using System.Runtime.Serialization;
using MideNex.Shared.Extensions;

namespace MideNex.Shared.Models
{
    public class Timeline : BaseModel
    {
        /// <summary>
        /// A Guid key kept alongside the integer Id inherited from BaseModel.
        /// </summary>
        public Guid TimelineId { get; set; }
        public int MemberId { get; set; }
        public bool IsMyTimeline { get; set; }
        public DateTime Created { get; set; }
        public TimelineType TimelineType { get; set; }
        public string PhotoUrl { get; set; }
        public string TimelineImageURL { get; set; }
        public string Text { get; set; }
        public string Content { get; set; }
        public string ShareText { get; set; }
        public string ShareUrl { get; set; }
        public int Likes { get; set; }
        public int Comments { get; set; }
        public bool LikedByMe { get; set; }
        public string AnotherLikerName { get; set; }

        // Social meta data 
        public string ogTitle { get; set; }
        public string ogDescription { get; set; }

        /// <summary>
        /// Converts utc <see cref="System.DateTime"/> types into local
        /// </summary>
        /// <param name="context">Streaming Context</param>
        [OnDeserialized]
        internal void OnDeserializedMethod(StreamingContext context)
        {
            // Only Created is converted; any new timestamp field must be added here to get the
            // same treatment.
            Created = Created.UtcToLocal();
        }
    }
}
