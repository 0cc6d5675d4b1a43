/*
 * Holds the booking member's details as plain properties; Gender and HCP are kept as strings here,
 * not as the Gender enum or a decimal.
 */
namespace MideNex.Shared.Models.TeeTimes
{
    /// <summary>
    /// The member who books a tee time.
    /// </summary>
    public class Booker
    {
        public int MemberId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string EmailAddress { get; set; }
        public string PhoneNumber { get; set; }
        public string Gender { get; set; }
        public string HCP { get; set; }
        public bool ConsentGiven { get; set; }
        public int PlayerType { get; set; }
    }
}
