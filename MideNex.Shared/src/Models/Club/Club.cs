/*
 * Full club record: the ClubSummary name and optional course number, plus phone, website, email,
 * description, and image and logo URLs.
 */
namespace MideNex.Shared.Models.Club
{
    public class Club : ClubSummary
    {
        public string PhoneNumber { get; set; }

        public string Website { get; set; }

        public string EmailAddress { get; set; }

        public string Description { get; set; }

        public string ImageUrl { get; set; }

        public string LogoImageUrl { get; set; }
    }
}
