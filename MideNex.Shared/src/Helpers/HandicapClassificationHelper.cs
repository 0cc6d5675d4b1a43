namespace MideNex.Shared.Helpers
{
    public static class HandicapClassificationHelper
    {
        /// <summary>
        /// 54 is the highest official handicap.
        /// </summary>
        private const decimal MaximumHandicap = 54m;

        /// <summary>
        /// Handicap the server keeps for a player in the beginners programme (shown as "BP").
        /// </summary>
        private const decimal BeginnerHandicap = 55m;

        /// <summary>
        /// Up to 54 is an official handicap, 55 the beginners programme, and anything higher is no
        /// valid handicap.
        /// </summary>
        public static HandicapClassification GetHandicapClassification(decimal handicap)
        {
            if (handicap == BeginnerHandicap)
                return HandicapClassification.CoursePermission;
            if (handicap > MaximumHandicap)
                return HandicapClassification.CertificateOfMembership;
            return HandicapClassification.EgaHandicap;
        }
    }
}
