using System.Text.RegularExpressions;

namespace Fenmenix.Plugin.Helpers.Validators
{
    /// <summary>
    /// Checks the form of an e-mail address only; it does not check that the mailbox exists.
    /// </summary>
    public static class EmailValidator
    {
        // A local part of letters, digits and the usual signs, dot-separated; a domain of labels
        // that neither start nor end with a hyphen, and a top-level domain of two letters or more.
        private static readonly Regex EmailRegex = new Regex(
            @"^[A-Za-z0-9!#$%&'*+/=?^_`{|}~-]+(\.[A-Za-z0-9!#$%&'*+/=?^_`{|}~-]+)*@([A-Za-z0-9]([A-Za-z0-9-]*[A-Za-z0-9])?\.)+[A-Za-z]{2,}\z");

        /// <summary>
        /// Null, empty or surrounding spaces return false.
        /// </summary>
        public static bool IsValidEmail(string email)
        {
            if (string.IsNullOrEmpty(email))
                return false;

            return EmailRegex.IsMatch(email);
        }
    }
}
