using MideNex.Shared.Enums;

namespace MideNex.Shared.Helpers
{
    public static class GenderHelper
    {
        /// <summary>
        /// Dutch name of the gender as shown to the member; an unknown value gives an empty text.
        /// </summary>
        public static string GetNameForGender(Gender gender)
        {
            switch (gender)
            {
                case Gender.Male:
                    return "Man";
                case Gender.Female:
                    return "Vrouw";
                case Gender.Neutral:
                    return "Neutraal";
                default:
                    return string.Empty;
            }
        }
    }
}
