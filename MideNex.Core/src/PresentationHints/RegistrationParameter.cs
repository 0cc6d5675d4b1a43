/*
 * Carries the membership number, card number, email and newsletter status into registration; the
 * empty constructor leaves the strings null and the flag false.
 */
namespace MideNex.PresentationHints
{
    public class RegistrationParameter
    {
        public string MemberShipNumber { get; set; }

        public string CardNumber { get; set; }

        public string EmailAddress { get; set; }

        public bool IsAlreadySubscribedToNewsletter { get; set; }

        public RegistrationParameter()
        {

        }
    }
}
