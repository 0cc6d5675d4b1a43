/*
 * Accepts a card number only if it is exactly 13 characters, all ASCII digits, starting with
 * "26281"; null or empty fails.
 */
namespace MideNex.Shared.Validators
{
    public static class CardNumberValidator
    {
        public static bool IsCardNumberValid(string cardNumber)
        {
            if (string.IsNullOrEmpty(cardNumber))
                return false;

            foreach (var c in cardNumber)
            {
                // Only ASCII '0' to '9' pass; other Unicode digits are rejected.
                if (c < '0' || c > '9')
                    return false;
            }

            if (cardNumber.Length != 13)
                return false;

            if (!cardNumber.StartsWith("26281"))
                return false;

            return true;
        }
    }
}
