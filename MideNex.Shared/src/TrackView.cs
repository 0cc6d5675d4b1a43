/*
 * Screen names for view tracking that are passed to ITracker.TrackView. The values are implicit,
 * so Login is 0 and inserting a member renumbers every member after it.
 */
namespace MideNex.Shared
{
    public enum TrackView
    {
		/// <summary>
		/// Positions count from 0, so Login is 0, Dashboard is 1 and Mijnspel is 2.
		/// </summary>
		Login,
		Dashboard,
		Mijnspel,
		Golfen,
		MijnspelPrestaties,
		MijnspelHandicap,
		MijnspelScores,
		MijnspelBirdyVriendenRanking,
		MijnspelHandicapVriendenRanking,
		PrestatiesHandicapranking,
		PrestatiesBirdieranking,
		PrestatiesAwards,
		PrestatiesAward,
		VriendenDetail,
		VriendenTijdlijn,
		VriendenTijdlijnReacties,
		VriendenMijnvrienden,
		VriendenToevoegen,
		VriendenToevoegenZoeken,
		VriendenToevoegenUitnodigen,
		VriendenUitnodigen,
		ScoreCardBaanSelecteren,
		ScoreCardLoopSelecteren,
		ScoreCardTeeSelecteren,
		ScoreCardAanmaken,
		ScoreCardAanmakenBuitenland,
		ScoreCardInvullen,
		ScoreCardResultaat,
		ScoreCardAfgerond,
		ScoreCardOverzicht,
		ScoreCardOverzichtBuitenland,
		ScoreCardIkBenMarkerVoor,
		ScoreCardMarkerVoorSelecteren,
		ScoreCardMarkerSelecteren,
		ScoreCardGoedkeuren,
		ScoreCardAfkeuren,
		ScoreCardAfgekeurd,
		ScoreCardDetail,
		ScoreCardVerwijderen,
		WachtwoordAanpassen,
		WachtwoordVergeten,
		Registreer,
		Berichten,
		Banen,
		BaanToevoegen,
		BaanDetail,
		MijnHandicap,
		Club,
		Profiel,
		ProfielCynelixPas,
		ProfielHomeCourse,
		ProfielVerwijderen,
		ProfielAanpassen,
        /// <summary>
        /// Adding new members after the last one keeps every earlier value, while inserting them
        /// here would shift the members that follow.
        /// </summary>
        GolfGoBaanOfPlaatsZoeken,
        GolfGoBaanOpPlaatsKiezen,
        GolfGoStarttijdSelecteren,
        GolfGoReserveringChecken,
        GolfGoReserveringAfgerond
    }
}
