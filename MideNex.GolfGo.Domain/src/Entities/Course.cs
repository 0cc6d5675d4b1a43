/*
 * Holds a golf course's data in public readonly fields that are set once by the constructor, so a
 * changed course means a new instance. Newtonsoft.Json also creates courses through that
 * constructor. The specifications BookableCourses and NearbyCoursesQuery read IsBookable and
 * IsNearby. CanAddNonGreenFeePlayers is computed from AllowedPlayerTypes on every read.
 */
using MideNex.Shared.Enums.TeeTimes;
using Newtonsoft.Json;

namespace MideNex.GolfGo.Domain.Entities
{
    public class Course
    {
        /// <summary>
        /// Newtonsoft.Json must use this constructor because every field is readonly and can only
        /// be assigned here; JSON properties are matched to these parameter names, not to the field
        /// names.
        /// </summary>
        [JsonConstructor]
        public Course(int courseNumber,
                    string name,
                    string imgUrl,
                    string address,
                    string postalCode,
                    string city,
                    string phoneNumber,
                    double distance,
                    double latitude,
                    double longitude,
                    string description,
                    double fee,
                    double nineHolesFee,
                    double eighteenHolesFee,
                    AllowedPlayerTypes allowedPlayerTypes,
                    bool bookable,
                    bool nearby)
        {
            this.CourseNumber = courseNumber;
            this.AllowedPlayerTypes = allowedPlayerTypes;
            this.Name = name;
            this.ImgUrl = imgUrl;
            this.Address = address;
            this.Postalcode = postalCode;
            this.City = city;
            this.PhoneNumber = phoneNumber;
            this.Distance = distance;
            this.Latitude = latitude;
            this.Longitude = longitude;
            this.Description = description;
            this.Fee = fee;
            this.NineHolesFee = nineHolesFee;
            this.EighteenHolesFee = eighteenHolesFee;
            // The parameters nearby and bookable land in IsNearby and IsBookable, the two flags
            // the course specifications filter on.
            this.IsNearby = nearby;
            this.IsBookable = bookable;
        }

        public readonly int CourseNumber;
        public readonly string Name;
        public readonly string ImgUrl;
        public readonly string Address;
        public readonly string Postalcode;
        public readonly string City;
        public readonly string PhoneNumber;
        public readonly double Distance;
        public readonly double Latitude;
        public readonly double Longitude;
        public readonly string Description;
        public readonly double Fee;
        public readonly double NineHolesFee;
        public readonly double EighteenHolesFee;
        public readonly bool IsNearby;
        public readonly bool IsBookable;
        public readonly AllowedPlayerTypes AllowedPlayerTypes;
        /// <summary>
        /// True when the course allows NoLimits, or when HomeCourse (the non-green-fee players) is among the allowed
        /// flags.
        /// </summary>
        public bool CanAddNonGreenFeePlayers => this.AllowedPlayerTypes == AllowedPlayerTypes.NoLimits
                                || this.AllowedPlayerTypes.HasFlag(AllowedPlayerTypes.HomeCourse);
    }
}
