/*
 * Holds a member's editable profile fields as plain settable properties; nothing here checks,
 * trims or formats any of them.
 */
using System;

namespace MideNex.Shared.Models
{
    /// <summary>
    /// Editable fields of a member profile, sent as the body of PutProfile.
    /// </summary>
    public class PutProfile
    {
        public int MemberId { get; set; }
        public string Initials { get; set; }
        public string FirstName { get; set; }
        public string Prefix { get; set; }
        public string SurName { get; set; }
        public string MaidenName { get; set; }
        /// <summary>
        /// BirthDate is not nullable, so a profile whose birth date is never set carries
        /// DateTime.MinValue instead of null.
        /// </summary>
        public DateTime BirthDate { get; set; }
        public string PhoneNumber { get; set; }
        public string MobileNumber { get; set; }
        public string ContactEmailAddress { get; set; }
        public string StreetName { get; set; }
        public string HouseNumber { get; set; }
        public string HouseNumberAddition { get; set; }
        public string ZipCode { get; set; }
        public string City { get; set; }
        public bool IsSubscribedToGolfMagazine { get; set; }
    }
}
