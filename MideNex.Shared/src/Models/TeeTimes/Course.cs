/*
 * Plain settable data holder for one course from the tee-time service, with its contact, location,
 * fee and bookability fields and no logic of its own.
 */
using System.Collections.Generic;
using MideNex.Shared.Enums.TeeTimes;

namespace MideNex.Shared.Models.TeeTimes
{
    /// <summary>
    /// Course as the tee-time service sends it; Loops are filled only by the course details call.
    /// </summary>
    public class Course
    {
        public int CourseNumber { get; set; }
        public string Name { get; set; }
        public string ImgUrl { get; set; }
        public string Address { get; set; }
        public string Postalcode { get; set; }
        /// <summary>
        /// A plain text name, not the City model class of this namespace.
        /// </summary>
        public string City { get; set; }
        public string PhoneNumber { get; set; }
        public double Distance { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public string Description { get; set; }
        public double Fee { get; set; }
        public double NineHolesFee { get; set; }
        public double EighteenHolesFee { get; set; }
        public AllowedPlayerTypes AllowedPlayerTypes { get; set; }
        public bool IsBookable { get; set; }
        /// <summary>
        /// There is no initializer, so this stays null until it is set; check for null before
        /// reading it.
        /// </summary>
        public List<Loop> Loops { get; set; }
    }
}
