using System;

namespace MideNex.Shared.Helpers
{
    public static class ValidationToken
    {
        /// <summary>
        /// A new random token for each request, as 32 hex digits.
        /// </summary>
        public static string Create()
        {
            return Guid.NewGuid().ToString("N");
        }
    }
}
