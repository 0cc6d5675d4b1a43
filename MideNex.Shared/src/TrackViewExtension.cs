/*
 * Maps each TrackView screen to the path string used when tracking views. The paths are
 * slash-separated, lowercase and hyphenated, and nested screens extend their parent's path, for
 * example the score card steps under /mijn-spel/scores/scorekaart-aanmaken. The lookup table is a
 * single static dictionary shared by all callers and never changed after it is built.
 */
using System.Collections.Generic;

namespace MideNex.Shared
{
    public static class TrackViewExtension
    {
        /// <summary>
        /// Lookup is a single TryGetValue, so the cost does not depend on the table's size.
        /// </summary>
        public static string TrackViewPath(this TrackView view)
        {
            var path = string.Empty;
            // On a miss TryGetValue overwrites path with null, its default, so an unmapped
            // TrackView returns null rather than the empty string set above. Any new TrackView
            // member needs an entry here, or callers get null.
            TrackViews.TryGetValue(view, out path);
            return path;
        }

        /// <summary>
        /// Built once when the type initializes, before the first TrackViewPath call. A duplicate
        /// key in this initializer would throw ArgumentException during initialization, which
        /// surfaces as a TypeInitializationException the first time the extension is used. Every
        /// path starts with "/", and the keys are TrackView values used exactly once each.
        /// </summary>
        private static Dictionary<TrackView, string> TrackViews = new Dictionary<TrackView, string>
        {
            {TrackView.Login, "/login"},
            {TrackView.Dashboard, "/dashboard"}, 
            {TrackView.Mijnspel, "/mijn-spel"},
            {TrackView.Golfen, "/golfen"},
            {TrackView.MijnspelPrestaties, "/mijn-spel/prestaties"},
            {TrackView.MijnspelHandicap, "/mijn-spel/handicap"},
            {TrackView.MijnspelScores, "/mijn-spel/scores"},
			{TrackView.MijnspelBirdyVriendenRanking, "/mijn-spel/prestaties/birdie-ranking/birdie-ranking-vrienden"},
			{TrackView.MijnspelHandicapVriendenRanking, "/mijn-spel/prestaties/handicap-ranking/handicap-ranking-vrienden"},
            {TrackView.PrestatiesHandicapranking, "/prestaties/handicap-ranking"},
            {TrackView.PrestatiesBirdieranking, "/prestaties/birdie-ranking"},
            {TrackView.PrestatiesAwards, "/prestaties/awards"},
            {TrackView.PrestatiesAward, "/prestaties/awards/award-details"},
            {TrackView.VriendenDetail, "/vrienden/vriend-detail"},
            {TrackView.VriendenTijdlijn, "/vrienden/tijdlijn"},
            {TrackView.VriendenTijdlijnReacties, "/vrienden/tijdlijn/reacties"},
            {TrackView.VriendenMijnvrienden, "/vrienden/mijn-vrienden"},
            {TrackView.VriendenToevoegen, "/vrienden/vriend-toevoegen"},
            {TrackView.VriendenToevoegenZoeken, "/vrienden/vriend-toevoegen/zoeken"},
            {TrackView.VriendenToevoegenUitnodigen, "/vrienden/vriend-toevoegen/uitnodigen"},
            {TrackView.VriendenUitnodigen, "/vrienden/vriend-uitnodigen"},
            {TrackView.ScoreCardAanmaken, "/mijn-spel/scores/scorekaart-aanmaken"},
            {TrackView.ScoreCardAanmakenBuitenland, "/mijn-spel/scores/scorekaart-aanmaken-buitenland"},
            {TrackView.ScoreCardInvullen, "/mijn-spel/scores/scorekaart-invullen"},
			{TrackView.ScoreCardOverzicht, "/mijn-spel/scores/scorekaart-overzicht"},
            {TrackView.ScoreCardOverzichtBuitenland, "/mijn-spel/scores/scorekaart-overzicht-buitenland"},
            {TrackView.WachtwoordVergeten, "/wachtwoord-vergeten"},
            {TrackView.WachtwoordAanpassen, "/profiel/profiel-wijzigen/wachtwoord-wijzigen"},
            {TrackView.Registreer, "/registreer"},
            {TrackView.Berichten, "/berichten"},
            {TrackView.ScoreCardResultaat, "/mijn-spel/scores/scorekaart-resultaat"},
            {TrackView.ScoreCardAfgerond, "/mijn-spel/scores/scorekaart-afgerond"},
            {TrackView.ScoreCardBaanSelecteren, "/mijn-spel/scores/scorekaart-aanmaken/baan"},
            {TrackView.ScoreCardLoopSelecteren, "/mijn-spel/scores/scorekaart-aanmaken/loop"},
            {TrackView.ScoreCardTeeSelecteren, "/mijn-spel/scores/scorekaart-aanmaken/tee"},
            {TrackView.ScoreCardIkBenMarkerVoor, "/mijn-spel/scores/scorekaart-aanmaken/ik-ben-marker-voor"},
            {TrackView.ScoreCardMarkerVoorSelecteren, "/mijn-spel/scores/scorekaart-aanmaken/markervoor"},
            {TrackView.ScoreCardMarkerSelecteren, "/mijn-spel/scores/scorekaart-aanmaken/marker"},
            {TrackView.ScoreCardVerwijderen, "/mijn-spel/scores/scorekaart-verwijderen"},
            {TrackView.Banen, "/op-de-baan/banen"},
            {TrackView.BaanToevoegen, "/op-de-baan/banen/baan-toevoegen"},
            {TrackView.BaanDetail, "/mijn-spel/mijn-banen/baan-detail"},
            {TrackView.ScoreCardGoedkeuren, "/mijn-spel/scores/scorekaart-goedkeuren"},
            {TrackView.ScoreCardAfkeuren, "/mijn-spel/scores/scorekaart-afwijzen"},
            {TrackView.ScoreCardDetail, "/mijn-spel/scores/score"},
            {TrackView.ScoreCardAfgekeurd, "/mijn-spel/scores/scorekaart-invullen/afgekeurd"},
            {TrackView.Club, "/op-de-baan/mijn-club"},
            {TrackView.Profiel, "/profiel"},
            {TrackView.ProfielCynelixPas, "/profiel/cynelix-pas"},
            {TrackView.ProfielHomeCourse, "/profiel/home-course"},
            {TrackView.ProfielVerwijderen, "/profiel/verwijderen"},
            {TrackView.ProfielAanpassen, "/profiel/aanpassen"},
            {TrackView.GolfGoBaanOfPlaatsZoeken, "/golfen/golfgo/zoekbaanofplaats"},
            {TrackView.GolfGoBaanOpPlaatsKiezen, "/golfen/golfgo/kiesbaanopplaats"},
            {TrackView.GolfGoStarttijdSelecteren, "/golfen/golfgo/starttijdselecteren"},
            {TrackView.GolfGoReserveringChecken, "/golfen/golfgo/reserveringchecken"},
            {TrackView.GolfGoReserveringAfgerond, "/golfen/golfgo/reserveringafgerond"}
        };
    }
}
