/*
 * Checks password syntax: at least 6 characters, no whitespace at either end, no space inside, and
 * at least one digit or non-word character.
 */
using System.Text.RegularExpressions;

namespace MideNex.Shared.Validators
{
    public static class PasswordSyntaxValidator
    {
        public static bool IsPasswordSyntaxValid(string password)
        {
            if (string.IsNullOrEmpty(password))
            {
                return false;
            }

            if (password.Length < 6)
            {
                return false;
            }

            if (!password.Equals(password.Trim()))
            {
                return false;
            }

			if (password.Trim().Contains(" "))
			{
				return false;
			}

            // \W matches anything but letters, digits and underscore, so "abcdef" and "abcde_"
            // fail while "abcde1" and "abcde!" pass.
            if (Regex.IsMatch(password, "\\W|\\d") == false)
            {
                return false;
            }

            return true;
        }
    }

}
