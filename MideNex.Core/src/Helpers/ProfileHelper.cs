using System;
using MideNex.Shared.Enums;

namespace MideNex.Helpers
{
    public static class ProfileHelper
    {
        /// <summary>
        /// Lower case, as in "heren van 45 jaar"; callers capitalise it.
        /// </summary>
        public static string GetGenderPlural(Gender gender)
        {
            switch (gender)
            {
                case Gender.Male:
                    return "heren";
                case Gender.Female:
                    return "dames";
                default:
                    return "golfers";
            }
        }

        /// <summary>
        /// Age in whole years today.
        /// </summary>
        public static int GetAge(DateTime birthDate)
        {
            var today = DateTime.Today;
            var age = today.Year - birthDate.Year;
            if (birthDate.Date > today.AddYears(-age))
            {
                age--;
            }

            return age;
        }
    }
}
