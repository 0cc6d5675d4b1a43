/*
 * Extends PutProfile with read-side member profile data and converts its timestamps after
 * deserialization. When a serializer that honours OnDeserialized finishes filling an instance, the
 * hook rewrites MemberSince and the inherited BirthDate through UtcToLocal. Instances built by
 * hand or through setters skip that step and keep whatever value they were given.
 */
using System;
using System.Runtime.Serialization;
using MideNex.Shared.Enums;
using MideNex.Shared.Extensions;
using MideNex.Shared.Models.Club;

namespace MideNex.Shared.Models
{
    public class Profile : PutProfile
    {
        public Guid MemberGuid { get; set; }
        public string PhotoUrl { get; set; }
        public string FullName { get; set; }
        public string Province { get; set; }
        public Gender Gender { get; set; }
        public string EmailAddress { get; set; }
        public DateTime MemberSince { get; set; }
        public string CynelixNumber { get; set; }
        public ClubSummary Club { get; set; }
        public bool CanChangeProfileData { get; set; }
        public string HandicapCategory { get; set; }
        public string AgeCategory { get; set; }
        public string GenderName { get; set; }
        public string GSN { get; set; }
        public decimal HandicapIndex { get; set; }

        /// <summary>
        /// Converts utc <see cref="System.DateTime"/> types into local
        /// </summary>
        /// <param name="context">Streaming Context</param>
        [OnDeserialized]
        internal void OnDeserializedMethod(StreamingContext context)
        {
            // Both fields are converted in the same pass; a new DateTime field that arrives as UTC
            // needs its own line here to get the same treatment.
            MemberSince = MemberSince.UtcToLocal();
            BirthDate = BirthDate.UtcToLocal();
        }
    }
}
