/*
 * Pins the accept and reject boundaries of the card, membership and password validators.
 */
using MideNex.Shared.Validators;
using Xunit;

namespace MideNex.Tests.Shared
{
    public class ValidatorTests
    {
        /// <summary>
        /// The cases are null, twelve digits followed by a non-ASCII digit (13 characters), twelve
        /// digits, fourteen digits, thirteen digits with the wrong prefix, and a valid
        /// thirteen-digit number.
        /// </summary>
        [Theory]
        [InlineData(null, false)]
        [InlineData("262810000000\u0663", false)]
        [InlineData("262810000000", false)]
        [InlineData("26281000000000", false)]
        [InlineData("1262810000000", false)]
        [InlineData("2628100000000", true)]
        public void A_card_number_is_13_ascii_digits_starting_with_26281(string number, bool valid)
        {
            Assert.Equal(valid, CardNumberValidator.IsCardNumberValid(number));
        }

        /// <summary>
        /// "09999" reads as 9999, one below the 10000 threshold.
        /// </summary>
        [Theory]
        [InlineData("09999", false)]
        [InlineData("10000", true)]
        public void A_membership_number_is_a_number_of_at_least_10000(string number, bool valid)
        {
            Assert.Equal(valid, MembershipNumberValidator.IsMembershipNumberValid(number));
        }

        /// <summary>
        /// The cases are five characters, a leading tab, an inner space, six letters with no digit
        /// or sign, then one passing case with a digit and one with a sign.
        /// </summary>
        [Theory]
        [InlineData(null, false)]
        [InlineData("abcd1", false)]
        [InlineData("\tabcd1", false)]
        [InlineData("abc d1", false)]
        [InlineData("abcdef", false)]
        [InlineData("abcde1", true)]
        [InlineData("abcde!", true)]
        public void A_password_has_6_characters_no_spaces_and_a_digit_or_sign(string password, bool valid)
        {
            Assert.Equal(valid, PasswordSyntaxValidator.IsPasswordSyntaxValid(password));
        }
    }
}
