namespace Fenmenix.Plugin.Helpers
{
    internal static class StringExtensions
    {
        /// <summary>
        /// True when the value has at least one character and all are ASCII digits.
        /// </summary>
        internal static bool IsDigitsOnly(this string value)
        {
            if (string.IsNullOrEmpty(value))
                return false;

            foreach (var c in value)
            {
                if (c < '0' || c > '9')
                    return false;
            }
            return true;
        }
    }
}
