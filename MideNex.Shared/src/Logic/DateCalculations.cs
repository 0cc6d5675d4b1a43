/*
 * Computes completed years between a birth date and a reference date, which defaults to today.
 */
using System;

namespace MideNex.Shared.Logic
{
    public static class DateCalculations
    {
        public static int GetAgeInYears(DateTime birthDate)
        {
            return GetAgeInYears(birthDate, DateTime.Today);
        }

        public static int GetAgeInYears(DateTime birthDate, DateTime currentDate)
        {
            var age = currentDate.Year - birthDate.Year;

            // Takes off one year while the birthday is still ahead in the reference year, e.g.
            // born in June and checked in May.
            if (birthDate > currentDate.AddYears(-age)) age--;

            return age;
        }
    }
}
