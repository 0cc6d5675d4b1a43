namespace Fenmenix.Plugin.Helpers.Validators
{
    /// <summary>
    /// Checks an EAN-13 code: 13 ASCII digits whose last digit is the check digit.
    /// </summary>
    public static class EAN13Validator
    {
        /// <summary>
        /// Null, empty, a wrong length, a non-digit or a wrong check digit returns false.
        /// </summary>
        public static bool IsEAN13Valid(string code)
        {
            if (code == null || code.Length != 13 || !code.IsDigitsOnly())
                return false;

            return CalculateCheckDigit(code.Substring(0, 12)) == code[12] - '0';
        }

        /// <summary>
        /// Weights the 12 data digits 1, 3, 1, 3, ... from the left; the check digit brings the
        /// sum up to a multiple of 10.
        /// </summary>
        private static int CalculateCheckDigit(string digits)
        {
            var sum = 0;
            for (var i = 0; i < digits.Length; i++)
                sum += (digits[i] - '0') * (i % 2 == 0 ? 1 : 3);

            return (10 - sum % 10) % 10;
        }
    }
}
