/*
 * Basic course record with name, coordinates, city, club name and contact fields; Course extends
 * it and ScoreCard refers to it.
 */
namespace MideNex.Shared.Models.Course
{
    public class CourseSummary : BaseModel
    {
        public string Name { get; set; }

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public string City { get; set; }

        public string ClubName { get; set; }

        public string PhoneNumber { get; set; }

        public string EmailAddress { get; set; }
    }
}
