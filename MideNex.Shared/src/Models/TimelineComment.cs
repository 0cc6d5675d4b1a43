/*
 * Comment on a timeline entry; its display date is derived from DateTime on each read.
 */
using System;
using Newtonsoft.Json;

namespace MideNex.Shared.Models
{
    public class TimelineComment
    {
        public int Id { get; set; }
        public int MemberId { get; set; }
        public string Firstname { get; set; }
        /// <summary>
        /// Reads and writes the photo under the key MemberPhotoURL.
        /// </summary>
        [JsonProperty(PropertyName = "MemberPhotoURL")]
        public string PhotoUrl { get; set; }
        public string Message { get; set; }
        public DateTime DateTime { get; set; }
        /// <summary>
        /// It has no setter, so Json.NET skips it when reading but includes it when writing.
        /// </summary>
        public string PresentableDateTime
        {
            get
            {
                return RelativeDate.GetRelativeDate(DateTime, false);
            }
        }
    }
}
