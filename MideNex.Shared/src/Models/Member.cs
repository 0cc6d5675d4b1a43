/*
 * Data holder for a member record; it inherits its integer Id from BaseModel and adds name,
 * gender, photo, city, handicap and award data.
 */
using MideNex.Shared.Enums;

namespace MideNex.Shared.Models
{
    public class Member : BaseModel
    {
        public string FullName { get; set; }
        public string FirstName { get; set; }
        public string SurName { get; set; }
        public Gender Gender { get; set; }
        public string PhotoUrl { get; set; }
        public string City { get; set; }
        public decimal Handicap { get; set; }
        /// <summary>
        /// Nullable, so a missing or null value stays null instead of becoming 0.
        /// </summary>
        public int? HomeCourse { get; set; }
        public bool IsMideNexUser { get; set; }
        public int AwardCount { get; set; }
    }
}
