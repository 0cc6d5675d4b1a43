/*
 * Picks the greeting header from the user's profile and scorecard state. It checks, in order: a
 * scorecard in review, no active scorecard (with or without a nearby course), an active qualifying
 * card, and otherwise a practice card.
 */
using MideNex.Shared.Models;
using MideNex.Shared.Models.Course;
using MideNex.Shared.Models.ScoreCard;

namespace MideNex.Helpers
{
    public class ScoreCardStatusHelper
    {
        public static string GetScoreCardHeaderText(Profile profile, bool hasScoreCardInReview, ScoreCard activeScoreCard, CourseSummary courseCloseBy)
        {
            var firstName = string.Empty;

            if (profile != null)
            {
                // The leading space lives in firstName, so a null profile yields "Hallo," with no
                // stray space.
                firstName = " " + profile.FirstName;
            }

            // A card in review takes precedence over both the active scorecard and the nearby
            // course.
            if (hasScoreCardInReview == true)
            {
                return string.Format("Hallo" + firstName + ", je hebt nog een openstaande qualifying kaart die goedgekeurd moet worden");
            }

            if (activeScoreCard == null)
            {
                if (courseCloseBy != null)
                {
                    return "Hallo" + firstName + ", welkom bij " + courseCloseBy.Name;
                }

                return "Hallo" + firstName + ", ben je klaar om te golfen?";

            }

            if (activeScoreCard.IsQualifying == true)
            {
                return "Hallo" + firstName + ", je hebt nog een qualifying scorekaart open staan";
            }

            return "Hallo" + firstName + ", je hebt nog een oefenkaart open staan";
        }

    }
}
