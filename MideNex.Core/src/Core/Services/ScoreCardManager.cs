/*
 * Turns score cards and timeline rounds into lists of result items for display. It maps reasons
 * why a member cannot play a qualifying round to Dutch title and content text. Create, accept,
 * decline, update, submit and no-return calls are passed on to IScoreCardService. A paused score
 * card is kept in app storage under a key built from a member id, so GetActiveScoreCard can find a
 * round locally before asking the server. When the server returns a card still in progress,
 * GetActiveScoreCard pauses it, which stores it locally and records a pause event, so a later
 * lookup can be served from storage until ClearPausedScoreCard removes it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.IoC;
using MideNex.Common.Attributes;
using MideNex.Shared.Interfaces.Services;
using MideNex.Shared.Enums;
using MideNex.Services.ScoreCard.Exceptions;
using MideNex.Core.Models;
using MideNex.Shared.Responses.ScoreCardService;
using MideNex.Shared.Domain.Entities;
using MideNex.Shared.Domain.Contracts;
using MideNex.Shared.Models;
using MideNex.Shared.Exceptions.ScoreCard;
using MideNex.Shared.Models.ScoreCard;
using MvvmCross.Base;
using MideNex.Shared.Interfaces;

namespace MideNex.Core.Services
{
    [RegisterInterfaceAsLazySingleton]
    public class ScoreCardManager : IScoreCardManager
    {
        /// <summary>
        /// Title shared by the club-disallowed, handicap-below-minimum, qualifying-open and
        /// no-home-course reasons in GetReadableQualifyingReason.
        /// </summary>
        readonly string NotAllowedToPlayQualifyingTitle = "Je mag geen qualifying ronde spelen met deze app";
        /// <summary>
        /// Title shared by the remaining reasons: no course permission, no exam, supplier not
        /// connected and blacklisted.
        /// </summary>
        readonly string NotYetAllowedToPlayQualifyingTitle = "Je kunt nog geen qualifying ronde spelen met deze app";
        /// <summary>
        /// ConvertScoreCardResults compares both the handicap before the card and the handicap
        /// after approval against this value to choose between its two handicap messages.
        /// </summary>
        static readonly decimal BEGINNERHANDICAP = 55;
        /// <summary>
        /// Format of the storage key for a paused card; PauseScoreCardKey fills {0} with a member
        /// id, so each member id gets its own storage entry.
        /// </summary>
        const string PAUSEDSCORECARDID = "PausedScoreCard{0}";

        /// <summary>
        /// Filled through MvvmCross property injection rather than the constructor, so these
        /// services are null until the container sets them.
        /// </summary>
        [MvxInject]
        public IScoreCardService ScoreCardService { get; set; }

        [MvxInject]
        public IStorageService StorageService { get; set; }

        /// <summary>
        /// Builds items only for qualifying cards, so any other card gives an empty list. The
        /// handicap item always comes first. Achievement items follow in birdie, eagle, albatros,
        /// hole-in-one order, and each is added only when at least one score has that flag.
        /// </summary>
        public List<ScoreCardResultItem> ConvertScoreCardResults(Shared.Models.ScoreCard.ScoreCard scorecard)
        {
            var toReturn = new List<ScoreCardResultItem>();
            if (scorecard.IsQualifying)
            {
                // Both handicaps must equal the constant to get the "not achieved" message. For
                // example, before 55 and after 55 gives that text, while before 55 and after 36
                // gives "Mijn handicap wordt *…*" with the formatted 36.
                if (scorecard.HandicapBeforeScoreCard.Equals(BEGINNERHANDICAP) && scorecard.HandicapAfterApproval.Equals(BEGINNERHANDICAP))
                {
                    toReturn.Add(new ScoreCardResultItem { Image = "icon_ronde_resultaat_handicap", Text = string.Format("het is je helaas niet gelukt een officiële handicap (54 of lager) te halen. Probeer het snel weer een keer") });
                }
                else
                {
                    toReturn.Add(new ScoreCardResultItem { Image = "icon_ronde_resultaat_handicap", Text = string.Format("Mijn handicap wordt *{0}*", NumberFormatter.FormatDecimal(scorecard.HandicapAfterApproval)) });
                }

                // A card with Registered status gets only the handicap item, with no achievement
                // items.
                if (scorecard.Status != ScoreCardStatus.Registered)
                {
                    if (scorecard.Scores.Any(s => s.IsBirdie))
                    {
                        // The count picks the singular or plural word: one birdie gives "Ik heb *1
                        // birdie* gemaakt", and three give "Ik heb *3 birdies* gemaakt". The
                        // eagle, albatros and hole-in-one items below follow the same pattern.
                        toReturn.Add(new ScoreCardResultItem { Image = "icon_resultaatscherm_birdie", Text = string.Format("Ik heb *{0} {1}* gemaakt", scorecard.Scores.Count(s => s.IsBirdie), scorecard.Scores.Count(s => s.IsBirdie) == 1 ? "birdie" : "birdies"), ResultType = ScoreCardResultType.Birdie });
                    }
                    if (scorecard.Scores.Any(s => s.IsEagle))
                    {
                        toReturn.Add(new ScoreCardResultItem { Image = "icon_resultaatscherm_eagle", Text = string.Format("Ik heb *{0} {1}* gemaakt", scorecard.Scores.Count(s => s.IsEagle), scorecard.Scores.Count(s => s.IsEagle) == 1 ? "eagle" : "eagles"), ResultType = ScoreCardResultType.Eagle });
                    }
                    if (scorecard.Scores.Any(s => s.IsAlbatros))
                    {
                        toReturn.Add(new ScoreCardResultItem { Image = "icon_resultaatscherm_albatros", Text = string.Format("Ik heb *{0} {1}* gemaakt", scorecard.Scores.Count(s => s.IsAlbatros), scorecard.Scores.Count(s => s.IsAlbatros) == 1 ? "albatros" : "albatrossen"), ResultType = ScoreCardResultType.Albatros });
                    }
                    if (scorecard.Scores.Any(s => s.IsHoleInOne))
                    {
                        toReturn.Add(new ScoreCardResultItem { Image = "icon_resultaatscherm_hole_in_one", Text = string.Format("Ik heb *{0} {1}* gemaakt", scorecard.Scores.Count(s => s.IsHoleInOne), scorecard.Scores.Count(s => s.IsHoleInOne) == 1 ? "hole-in-one" : "hole-in-one's"), ResultType = ScoreCardResultType.HoleInOne });
                    }
                }
            }

            return toReturn;
        }

        /// <summary>
        /// The texts come ready-made on the round and are shown verbatim. A null or empty text
        /// skips its item. A null Achievements skips all four achievement items, but the handicap
        /// item can still appear.
        /// </summary>
        public List<ScoreCardResultItem> ConvertScoreCardResults(TimelineRound round, bool isMyTimeLine)
        {

            var toReturn = new List<ScoreCardResultItem>();

            if (!string.IsNullOrEmpty(round.Handicap))
            {
                toReturn.Add(new ScoreCardResultItem { Image = "icon_ronde_resultaat_handicap", Text = round.Handicap, ResultType = ScoreCardResultType.Handicap });
            }

            if (round.Achievements != null)
            {
                if (!string.IsNullOrEmpty(round.Achievements.Birdies))
                {
                    toReturn.Add(new ScoreCardResultItem { Image = "icon_resultaatscherm_birdie", Text = round.Achievements.Birdies, ResultType = ScoreCardResultType.Birdie });
                }
                if (!string.IsNullOrEmpty(round.Achievements.Eagles))
                {
                    toReturn.Add(new ScoreCardResultItem { Image = "icon_resultaatscherm_eagle", Text = round.Achievements.Eagles, ResultType = ScoreCardResultType.Eagle });
                }
                if (!string.IsNullOrEmpty(round.Achievements.Albatrosses))
                {
                    toReturn.Add(new ScoreCardResultItem { Image = "icon_resultaatscherm_albatros", Text = round.Achievements.Albatrosses, ResultType = ScoreCardResultType.Albatros });
                }
                if (!string.IsNullOrEmpty(round.Achievements.HoleInOnes))
                {
                    toReturn.Add(new ScoreCardResultItem { Image = "icon_resultaatscherm_hole_in_one", Text = round.Achievements.HoleInOnes, ResultType = ScoreCardResultType.HoleInOne });
                }
            }



            return toReturn;
        }

        public async Task AcceptScoreCard(Shared.Models.ScoreCard.ScoreCard scoreCard, int memberId, int markerId)
        {
            await ScoreCardService.AcceptScoreCardAsync(scoreCard, memberId, markerId).ConfigureAwait(false);
        }

        public async Task<Shared.Models.ScoreCard.ScoreCard> CreateScoreCard(int memberId, int courseId, int loopId, int gender, bool isQualifying, bool isCompetition, int? markerId, int? markingForId, DateTime date, string remarks = "")
        {
            // The marker and marking-for names are always sent empty and the source is always
            // App, whatever platform calls this.
            return await ScoreCardService.CreateScoreCardAsync(memberId, courseId, loopId, gender, isQualifying, isCompetition, markerId, string.Empty, markingForId, string.Empty, date, Source.App, remarks);
        }

        public async Task DeclineScoreCard(Shared.Models.ScoreCard.ScoreCard scoreCard, string motivation, int memberId, int markerId)
        {
            await ScoreCardService.DeclineScoreCardAsync(scoreCard, motivation, memberId, markerId).ConfigureAwait(false);
        }

        /// <summary>
        /// Looks locally first and falls back to the server. On the server path, a missing card is
        /// reported as PausedScoreCardNotFoundException, a null status response as a plain
        /// Exception, and other service errors propagate unchanged.
        /// </summary>
        public async Task<Shared.Models.ScoreCard.ScoreCard> GetActiveScoreCard(int memberId)
        {
            try
            {
                // Any value the local read returns without throwing ends the lookup here,
                // including null. Only an exception from GetScoreCardFromLocalStorage leads on to
                // the server.
                return await GetScoreCardFromLocalStorage().ConfigureAwait(false);
            }
            catch
            {
                // Try to get local score card from online.
            }

            LatestsActiveScoreCardStatusAsyncResponse scoreCardStatusResponse = null;
            try
            {
                scoreCardStatusResponse = await ScoreCardService.GetLatestsActiveScoreCardStatusAsync(memberId).ConfigureAwait(false);
            }
            catch (ScoreCardNotFoundException)
            {
                // Translating the service's not-found exception lets callers catch one exception
                // type whether the local or the online lookup found nothing.
                throw new PausedScoreCardNotFoundException("no active score card found");
            }


            if (scoreCardStatusResponse == null)
                throw new Exception("no valid status response");

            var activeScoreCard = await ScoreCardService.GetScoreCardAsync(scoreCardStatusResponse.ScoreCardId).ConfigureAwait(false);
            if (activeScoreCard == null)
                throw new PausedScoreCardNotFoundException("no active score card found");

            // Only in-progress cards from the server are stored locally. Cards with any other
            // status are returned without being stored.
            if (activeScoreCard.Status == ScoreCardStatus.InProgress)
            {
                await PauseScoreCard(activeScoreCard).ConfigureAwait(false);
            }

            return activeScoreCard;
        }

        /// <summary>
        /// Any storage exception becomes PausedScoreCardNotFoundException. The key is built without
        /// an argument, so it uses Helpers.Settings.MemberId.
        /// </summary>
        private async Task<Shared.Models.ScoreCard.ScoreCard> GetScoreCardFromLocalStorage()
        {
            try
            {
                return await StorageService.GetObjectAsync<Shared.Models.ScoreCard.ScoreCard>(PauseScoreCardKey(), StorageType.App).ConfigureAwait(false);
            }
            catch
            {
                throw new PausedScoreCardNotFoundException("No active local score card has been found");
            }

        }

        public async Task<Shared.Models.ScoreCard.ScoreCard> GetScoreCard(int scoreCard)
        {
            return await ScoreCardService.GetScoreCardAsync(scoreCard).ConfigureAwait(false);
        }

        public async Task<List<Shared.Models.ScoreCard.ScoreCard>> GetScoreCards(int memberId)
        {
            return await ScoreCardService.GetScoreCardsAsync(memberId).ConfigureAwait(false);
        }

        /// <summary>
        /// The key comes from the card's own MemberId. The storage write completes before the event
        /// is tracked, so if the insert throws, no pause event is sent.
        /// </summary>
        public async Task PauseScoreCard(Shared.Models.ScoreCard.ScoreCard scoreCard)
        {
            await StorageService.InsertObjectAsync(PauseScoreCardKey(scoreCard.MemberId), scoreCard, StorageType.App).ConfigureAwait(false);

            await ScoreCardService.TrackScoreCardEvent("scorecard_pause", scoreCard, "");
        }

        /// <summary>
        /// Removes the entry under the key for Helpers.Settings.MemberId. A failure is logged
        /// through an ILogger resolved from the MvvmCross IoC singleton and then swallowed, so this
        /// can be called when nothing is paused.
        /// </summary>
        public async Task ClearPausedScoreCard()
        {
            try
            {
                await StorageService.InvalidateObjectAsync<Shared.Models.ScoreCard.ScoreCard>(PauseScoreCardKey(), StorageType.App).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                MvxSingleton<IMvxIoCProvider>.Instance.Resolve<ILogger>().Error(ex, "No paused scorecard found");
            }
        }

        public async Task<Shared.Models.ScoreCard.ScoreCard> UpdateScoreCard(Shared.Models.ScoreCard.ScoreCard scorecard)
        {
            return await ScoreCardService.UpdateScoreCardAsync(scorecard).ConfigureAwait(false);
        }

        public async Task<Shared.Models.ScoreCard.ScoreCard> SubmitScoreCard(Shared.Models.ScoreCard.ScoreCard scorecard)
        {
            return await ScoreCardService.SubmitScoreCardAsync(scorecard).ConfigureAwait(false);
        }

        /// <summary>
        /// Returns the service task directly without awaiting it, so exceptions surface when the
        /// caller awaits.
        /// </summary>
        public Task<CanMemberPlayQualifyingResponse> CanMemberPlayQualifying(int memberId)
        {
            return ScoreCardService.CanMemberPlayQualifyingAsync(memberId);
        }

        public async Task<Shared.Models.ScoreCard.ScoreCard> NoReturn(Shared.Models.ScoreCard.ScoreCard scoreCard)
        {
            return await ScoreCardService.NoReturnAsync(scoreCard).ConfigureAwait(false);
        }

        /// <summary>
        /// Each known reason gets one of the two shared titles plus its own content text. Reasons
        /// without a case fall through to a null result.
        /// </summary>
        public QualifyingReason GetReadableQualifyingReason(CanMemberPlayQualifyingReason reason)
        {
            switch (reason)
            {
                case CanMemberPlayQualifyingReason.ClubDoesntAllowQualifying:
                    return new QualifyingReason()
                    {
                        Title = this.NotAllowedToPlayQualifyingTitle,
                        Content = "Helaas, jouw golfclub heeft besloten dat het niet is toegestaan q-kaarten te spelen via de app. Voor vragen kun je met de golfclub contact opnemen."
                    };
                case CanMemberPlayQualifyingReason.HandicapBelowMinimum:
                    return new QualifyingReason()
                    {
                        Title = this.NotAllowedToPlayQualifyingTitle,
                        Content = "Dit komt omdat je een handicap onder 4.4 hebt. Je kunt je handicap verlagen via wedstrijden."
                    };
                case CanMemberPlayQualifyingReason.NoCoursePermission:
                    return new QualifyingReason()
                    {
                        Content = "Hiervoor moet je baanpermissie hebben en geslaagd zijn voor het regelexamen. Informeer bij je golfprofessional of golfbaan.",
                        Title = this.NotYetAllowedToPlayQualifyingTitle
                    };
                case CanMemberPlayQualifyingReason.NoGolfLineExam:
                    return new QualifyingReason()
                    {
                        Content = "Hiervoor moet je geslaagd zijn voor het regelexamen en baanpermissie hebben. Informeer bij je golfprofessional of golfclub.",
                        Title = this.NotYetAllowedToPlayQualifyingTitle
                    };
                case CanMemberPlayQualifyingReason.SoftwareSupplierNotConnected:
                    return new QualifyingReason()
                    {
                        Content = "Om een qualifying kaart met deze app te kunnen spelen is een koppeling nodig met je club. Helaas zijn nog niet alle clubs aangesloten. We streven naar landelijke dekking. Dit zal binnen afzienbare tijd geregeld zijn.",
                        Title = this.NotYetAllowedToPlayQualifyingTitle
                    };
                case CanMemberPlayQualifyingReason.MemberHasBeenBlacklisted:
                    return new QualifyingReason()
                    {
                        Content = "Bekijk de voorwaarden op het startscherm van de tab Golfen.",
                        Title = this.NotYetAllowedToPlayQualifyingTitle
                    };
                case CanMemberPlayQualifyingReason.QualifyingOpen:
                    return new QualifyingReason()
                    {
                        Content = "Er staat nog een qualifying scorekaart open.",
                        Title = this.NotAllowedToPlayQualifyingTitle
                    };
                case CanMemberPlayQualifyingReason.MemberDoesNotHaveAHomecourse:
                    return new QualifyingReason()
                    {
                        Content = "Om een qualifying kaart te kunnen invoeren, dien je een homeclub te hebben.",
                        Title = this.NotAllowedToPlayQualifyingTitle
                    };
            }
            // Callers must handle null here for any reason not listed above.
            return null;
        }

        public async Task<GetHandicapIndexSummaryReponse> GetHandicapIndexSummary()
        {
            return await ScoreCardService.GetHandicapIndexSummary().ConfigureAwait(false);
        }

        /// <summary>
        /// A member id of 42 gives "PausedScoreCard42". With no argument, the id stored in
        /// Helpers.Settings.MemberId is used instead.
        /// </summary>
        private string PauseScoreCardKey(int? memberId = null)
        {
            return String.Format(PAUSEDSCORECARDID, memberId ?? Helpers.Settings.MemberId);
        }
    }
}
