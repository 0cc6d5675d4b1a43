/*
 * Carries one award for display: its type and shelf, awarded flag, threshold and counter values,
 * member award link, image URLs, texts, timeline id and share link.
 */
using System;
using System.Runtime.Serialization;
using MideNex.Shared.Enums.Awards;
using MideNex.Shared.Extensions;

namespace MideNex.Shared.Models.Achievements.Awards
{
    public class Award
    {
        public int Id { get; set; }

        public AwardType Type { get; set; }

        public AwardShelfType ShelfType { get; set; }

        public bool Awarded { get; set; }

        public int Threshold { get; set; }

        public int Counter { get; set; }

        public int? MemberAwardId { get; set; }

        public string ShelfImageURL { get; set; }

        public string ShelfEmptyImageURL { get; set; }

        public string AwardImageURL { get; set; }

        public string Title { get; set; }

        public DateTime Date { get; set; }

        public string InformationText { get; set; }

        public string AwardDescription { get; set; }

        public Guid TimelineGuid { get; set; }

        public string ShareUrl { get; set; }

        /// <summary>
        /// After deserialization Date is replaced by its UtcToLocal result, so readers see that
        /// value rather than the serialized one.
        /// </summary>
        [OnDeserialized]
        internal void OnDeserializedMethod(StreamingContext context)
        {
            this.Date = this.Date.UtcToLocal();
        }
    }    
}
