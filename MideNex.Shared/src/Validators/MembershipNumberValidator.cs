/*
 * Accepts a membership number that parses as an int, has at least 5 characters and is at least
 * 10000.
 */
namespace MideNex.Shared.Validators
{
    public static class MembershipNumberValidator
    {
        public static bool IsMembershipNumberValid(string membershipNumber)
        {
            if (string.IsNullOrEmpty(membershipNumber))
                return false;

            int membershipNumberInt;
            // Numbers beyond the int range fail here, and int.TryParse also accepts surrounding
            // whitespace and a sign.
            if (!int.TryParse(membershipNumber, out membershipNumberInt))
                return false;

            if (membershipNumber.Length <  5)
                return false;

            // Length alone is not enough: "00001" has 5 characters but the value 1, so it is
            // rejected.
            if (membershipNumberInt < 10000)
                return false;

            return true;
        }
    }
}
