/*
 * Wraps the score endpoints of a remote API behind async methods that fetch, create, update,
 * submit, cancel, delete, approve and decline score cards, and that handle foreign cards,
 * qualifying checks, the handicap summary and the scoring record image. Card-changing calls go
 * through one of two helpers. WebservicePostAsync posts the whole card, and UpdateScoreCardStatus
 * sends only an id and a status. Both then remove the member's cached Profile so it is reloaded.
 * Most card operations then call TrackScoreCardEvent, which builds analytics attributes from the
 * card's course, scores and status. Fetch and create also attach ScoresOfMarkee, a deep copy of
 * Scores with each Id cleared.
 */
using MideNex.Shared.Enums.Scores;
using MideNex.Shared.Exceptions;
using MideNex.Shared.Interfaces;
using MideNex.Shared.Models;
using System.Collections.Generic;
using System.Threading.Tasks;
using MideNex.Shared.Helpers;
using MideNex.Shared.Models.ScoreCard;
using MideNex.Shared.Responses.ScoreCardService;
using System;
using System.Linq;
using MideNex.Shared.Exceptions.ScoreCard;
using Newtonsoft.Json;
using MideNex.Shared.Enums;
using MideNex.Shared.Interfaces.Services;

namespace MideNex.Shared.Services
{
  public class ScoreCardService : BaseService, IScoreCardService
  {
    private const string GatewayCollectionName = "score";

    #region Constructor

    /// <summary>
    /// Leaves setup to the base class's parameterless constructor.
    /// </summary>
    public ScoreCardService()
    {
    }

    /// <summary>
    /// Hands the helper to the base class, and the methods below reach it as _apiHelper.
    /// </summary>
    public ScoreCardService(IApiHelper apiHelper)
      : base(apiHelper)
    {
    }

    public async Task<ScoreCard> GetScoreCardAsync(int scoreCardId)
    {
      // The card id goes as the single request parameter, under the key Id.
      var response = await _apiHelper.MakeGet<GetScoreCardResponse>("/api/score/1.0/GetScoreCard",
          new Dictionary<string, string>
          {
            {"Id", scoreCardId.ToString()}
          }).ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);
      // If the response has no card, or the card has no Scores, the copy below throws before
      // anything is returned.
      var result = response.ScoreCard;

      // Deep copy through a JSON round trip, so edits to ScoresOfMarkee never reach the objects in
      // Scores.
      result.ScoresOfMarkee = result.Scores.Select(s =>
      {
        // The round trip builds new nested objects as well, such as each Hole, so changing
        // PersonalPar on a copy leaves the Hole of the original score untouched.
        return JsonConvert.DeserializeObject<Score>(
          JsonConvert.SerializeObject(s)
        );
      }).ToList();


      // Only the copies change; the entries in Scores keep their Ids and personal par values.
      foreach (var score in result.ScoresOfMarkee)
      {
        // Id is cleared on the copies so they are not taken for the stored score rows they were
        // copied from.
        score.Id = 0;
        // Personal par starts at the hole's standard par on each copy.
        score.Hole.PersonalPar = score.Hole.Par;
      }

      return result;
    }

    public async Task<List<ScoreCard>> GetScoreCardsAsync(int memberId)
    {
      // The event is sent before the request, so it is recorded even when the fetch then fails.
      await TrackerHelper.Tracker.TrackEvent("get_scorecards", "GET");

      var response = await _apiHelper.MakeGet<GetScoreCardsResponse>("/api/score/1.0/GetScoreCards")
                                     .ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);
      return response.ScoreCards;
    }

    public async Task<ScoreCard> CreateScoreCardAsync(int memberId, int courseId, int loopId, int categoryNumber, bool isQualifying,
      bool isCompetition, int? markerId, string customMarker, int? markingForId, string cardNumber, DateTime? date, Enums.Source source, string remarks = "")
    {
      // Flags and the category number are sent as strings, so true becomes "True". MarkerId is
      // sent only for qualifying cards: with isQualifying false and markerId 12, MarkerId is null.
      // A date equal to DateTime.MinValue is sent as null, the same as no date.
      var response =
        await _apiHelper.MakePost<CreateScoreCardResponse>("/api/score/1.0/CreateScoreCard",
          new
          {
            MemberId = memberId,
            CourseId = courseId,
            LoopId = loopId,
            CategoryNumber = categoryNumber.ToString(),
            IsQualifying = isQualifying.ToString(),
            IsCompetition = isCompetition.ToString(),
            Remarks = remarks,
            MarkerId = (isQualifying) ? markerId?.ToString() : null,
            CustomMarker = customMarker,
            MarkingForId = markingForId?.ToString(),
            CardNumber = cardNumber,
            Date = (date == DateTime.MinValue) ? null : date,
            Source = (int)source
          }).ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);
      // The card is read before the error codes are checked, and either code discards it by
      // throwing.
      var result = response.ScoreCard;

#pragma warning disable CS0618 // Type or member is obsolete
      // These error codes are checked only after the post returns, so a 409 or 426 response raises
      // its exception here rather than in the API helper.
      if (response.ErrorCode == (int)ErrorCode.WHSInTransition)
        throw new WHSInTransitionException();

      if (response.ErrorCode == (int)ErrorCode.AppOutOfDate)
        throw new AppOutOfDateException();
#pragma warning restore CS0618 // Type or member is obsolete

      // Same JSON deep copy as GetScoreCardAsync, so the marked player's scores stay separate from
      // Scores.
      result.ScoresOfMarkee = result.Scores.Select(s =>
      {
        return JsonConvert.DeserializeObject<Score>(
          JsonConvert.SerializeObject(s)
        );
      }).ToList();


      foreach (var score in result.ScoresOfMarkee)
      {
        // Unlike GetScoreCardAsync, personal par is left as the server returned it here.
        score.Id = 0;
      }

      // Tracks the card as the server returned it, so the event label is the new card's status
      // name.
      await TrackScoreCardEvent("scorecard_start", result);

      return result;
    }

    public async Task<CreateForeignScoreCardResponse> CreateForeignScoreCard(ForeignScoreCard foreignScoreCard)
    {
      // Country must be set, because its Id is read directly, but Marker may be null. Dates go as
      // text like "2021-07-04", and the tee goes as its numeric enum value in text form.
      var response =
        await _apiHelper.MakePost<CreateForeignScoreCardResponse>("/api/score/1.0/CreateForeignScorecard",
          new
          {
            Date = foreignScoreCard.Date.ToString("yyyy-MM-dd"),
            CountryId = foreignScoreCard.Country.Id,
            CourseName = foreignScoreCard.CourseName,
            LoopName = foreignScoreCard.LoopName,
            Holes = foreignScoreCard.Holes,
            Tee = ((int)foreignScoreCard.Tee).ToString(),
            CourseRate = foreignScoreCard.CourseRate,
            SlopeRate = foreignScoreCard.SlopeRate,
            Par = foreignScoreCard.Par,
            Stableford = foreignScoreCard.Stableford,
            MarkerId = foreignScoreCard.Marker?.Id,
            IsQualifying = foreignScoreCard.IsQualifying,
            CustomMarker = foreignScoreCard.CustomMarker
          }).ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);

      // The event is sent whatever the response holds, and the response is returned to the caller
      // unchanged.
      await TrackForeignScoreCardEvent("scorecard_finish_buitenland", foreignScoreCard).ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);

      return response;
    }

    /// <summary>
    /// Posts the card as it is, with no completeness check and no status change, unlike submit and
    /// no-return.
    /// </summary>
    public async Task<ScoreCard> UpdateScoreCardAsync(ScoreCard scoreCard)
    {
      ScoreCard result = await WebservicePostAsync(scoreCard);

      return result;
    }

    public async Task<ScoreCard> SubmitScoreCardAsync(ScoreCard scoreCard)
    {
      // Throws before the status changes, so an incomplete card keeps its old status.
      if (scoreCard.CanSubmit() == false)
        throw new IncompleteScoreCardException();

      // Qualifying cards go to the marker for approval first; other cards are finished at once.
      if (scoreCard.IsQualifying)
      {
        // WaitingForApproval is not one of the statuses that add handicap and birdie counts, so
        // the submit event for a qualifying card carries only the base attributes.
        scoreCard.Status = ScoreCardStatus.WaitingForApproval;
      }
      else
      {
        scoreCard.Status = ScoreCardStatus.Finished;
      }

      // Status is set on the caller's own instance before the post, so that instance keeps the new
      // status even if the post throws. The method returns the server's card, not the argument.
      var res = await WebservicePostAsync(scoreCard);
      // Tracking runs after the post, so a failed update raises before any event is sent.
      await TrackScoreCardEvent("scorecard_finish", scoreCard);

      return res;
    }

    public async Task<bool> DeleteScoreCardAsync(ScoreCard scoreCard)
    {
      // The delete event is tracked before the call, so it is sent even when the delete fails.
      await TrackScoreCardEvent("scorecard_delete", scoreCard);

      // The id goes under the key ScorecardId, not the Id key used by the get and status calls;
      // the result is the response's IsSuccess flag.
      var response = await _apiHelper.MakeDelete<Responses.BaseResponse>(
          "/api/score/1.0/DeleteNonQualifyingScorecard",
          new Dictionary<string, object>
          {
                    {"ScorecardId", scoreCard.Id}
          }).ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);

      return response.IsSuccess;
    }

    [Obsolete]
    public async Task<bool> DeleteScoreCardAsync(int scoreCardId)
    {
      // Loads the full card first so tracking gets course and scores; with only an id the tracking
      // step would return early.
      var scoreCard = await GetScoreCardAsync(scoreCardId)
                              .ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);

      var result = await DeleteScoreCardAsync(scoreCard)
                            .ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);

      return result;
    }


    /// <summary>
    /// Sets NoReturn without any CanSubmit check, so even an incomplete card can be cancelled. The
    /// event label is then "NoReturn", and handicap attributes are left out.
    /// </summary>
    public async Task<ScoreCard> NoReturnAsync(ScoreCard scoreCard)
    {
      scoreCard.Status = ScoreCardStatus.NoReturn;

      var res = await WebservicePostAsync(scoreCard);
      await TrackScoreCardEvent("scorecard_cancel", scoreCard);
      return res;
    }

    #endregion

    public async Task TrackScoreCardEvent(string trackEvent, ScoreCard scoreCard, string customLabel = "")
    {
      // Without a course or scores there is nothing to report, so no event is sent. Cards built
      // from an id alone, as in the id-only overloads, always end here.
      if (scoreCard.Course == null || scoreCard.Scores == null)
        return;

      // A hole counts as unplayed when NumberOfStrokes is 0. For example, 18 scores with 3 at zero
      // strokes give holes "18", holesPlayed "15" and isFullyPlayed "False". The tee is sent as
      // its enum name.
      var eventAttributes = new System.Collections.Generic.Dictionary<string, string>
      {
        {
          "course", scoreCard.Course.Name
        },
        {
          "holes", scoreCard.Scores.Count().ToString()
        },
        {
          "holesPlayed", scoreCard.Scores.Count(c => c.NumberOfStrokes != 0).ToString()
        },
        {
          "isFullyPlayed", (!scoreCard.Scores.Any(c => c.NumberOfStrokes == 0)).ToString()
        },
        {
          "tee", scoreCard.Tee.ToString("G")
        },
        {
          "qualifying", scoreCard.IsQualifying.ToString()
        },
        {
          "competition", scoreCard.IsCompetition.ToString()
        },
        {
          "scoreCardCountry", "Nederland"
        },
        {
          "loop", scoreCard.LoopName
        }
      };

      // Handicap and hole results are only reported once the card is finished or approved.
      if (scoreCard.Status == ScoreCardStatus.Finished || scoreCard.Status == ScoreCardStatus.Approved)
      {
        // F1 keeps one decimal and uses the current culture, so 12.34 becomes "12.3" or "12,3"
        // depending on the device settings.
        eventAttributes.Add("handicap", scoreCard.HandicapAfterApproval.ToString("F1"));
        // Each flag is counted on its own, so one score can add to more than one of these counts
        // if it has several flags set.
        eventAttributes.Add("birdies", scoreCard.Scores.Count(s => s.IsBirdie).ToString("G"));
        eventAttributes.Add("eagles", scoreCard.Scores.Count(s => s.IsEagle).ToString("G"));
        eventAttributes.Add("albatrosses", scoreCard.Scores.Count(s => s.IsAlbatros).ToString("G"));
        eventAttributes.Add("holeinones", scoreCard.Scores.Count(s => s.IsHoleInOne).ToString("G"));
      }

      // A non-blank custom label wins over the status name.
      await TrackerHelper.Tracker.TrackEvent(trackEvent, (!string.IsNullOrWhiteSpace(customLabel)) ? customLabel : (scoreCard != null ? scoreCard.Status.ToString("G") : string.Empty), eventAttributes);
    }

    /// <summary>
    /// Foreign cards carry no per-hole scores, so holesPlayed repeats Holes, and isFullyPlayed and
    /// competition are fixed strings. Country must be set, because its CountryName is read
    /// directly.
    /// </summary>
    private async Task TrackForeignScoreCardEvent(string trackEvent, ForeignScoreCard foreignScoreCard)
    {
      var eventAttributes = new System.Collections.Generic.Dictionary<string, string>()
      {
        {"course", foreignScoreCard.CourseName},
        {"holes", foreignScoreCard.Holes.ToString()},
        {"holesPlayed", foreignScoreCard.Holes.ToString()},
        {"isFullyPlayed", "unknown"},
        {"tee", foreignScoreCard.Tee.ToString()},
        {"qualifying", foreignScoreCard.IsQualifying.ToString()},
        {"competition", "Unknown"},
        {"scoreCardCountry", foreignScoreCard.Country.CountryName},
        {"loop", foreignScoreCard.LoopName},
        {"course_rate", foreignScoreCard.CourseRate.ToString()},
        {"slope_rate", foreignScoreCard.SlopeRate.ToString()}
      };

      // No label is passed, unlike TrackScoreCardEvent, which falls back to the status name.
      await TrackerHelper.Tracker.TrackEvent(trackEvent, string.Empty, eventAttributes)
                          .ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);
    }

    public async Task<LatestsActiveScoreCardStatusAsyncResponse> GetLatestsActiveScoreCardStatusAsync(int memberId)
    {
      var response = await _apiHelper.MakeGet<LatestsActiveScoreCardStatusAsyncResponse>("/api/score/1.0/CheckActiveScoreCard")
                                     .ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);

      return response;
    }

    /// <summary>
    /// Shared by update, submit and no-return; it posts the whole card.
    /// </summary>
    private async Task<ScoreCard> WebservicePostAsync(ScoreCard scoreCard)
    {
      // The whole card is the request body. The cache key is built from the card's MemberId, so a
      // card with MemberId 42 clears "Profile:42".
      var response = await _apiHelper.MakePost<ScoreCardUpdateResponse>("/api/score/1.0/UpdateScoreCard",
                                                                        scoreCard)
                                     .ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);

      // Remove profile from cache as it should be refreshed.
      await cache.RemoveAsync<Profile>(string.Format("Profile:{0}", scoreCard.MemberId.ToString()));

      return response.ScoreCard;
    }

    public async Task<CanMemberPlayQualifyingResponse> CanMemberPlayQualifyingAsync(int userId)
    {
      var response = await _apiHelper.MakeGet<CanMemberPlayQualifyingResponse>("/api/score/1.0/GetQualifying").ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);
      return response;
    }

    public async Task AcceptScoreCardAsync(ScoreCard scoreCard, int memberId, int markerId)
    {
      // The local card's Status is not changed here, so whether the approved event includes
      // handicap attributes depends on the status the caller's instance already has. The label is
      // fixed to "Approved".
      await UpdateScoreCardStatus(scoreCard.Id, ScoreCardStatus.Approved, string.Empty, memberId, markerId).ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);
      await TrackScoreCardEvent("scorecard_approved", scoreCard, "Approved").ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);
    }

    [Obsolete]
    public async Task AcceptScoreCardAsync(int scoreCardId, int memberId, int markerId)
    {
      // A card with only Id is enough for the status change. The tracking step that follows finds
      // no course and sends nothing.
      await AcceptScoreCardAsync(new ScoreCard { Id = scoreCardId }, memberId, markerId).ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);
    }

    public async Task DeclineScoreCardAsync(ScoreCard scoreCard, string motivation, int memberId, int markerId)
    {
      // The motivation is sent as the Comment. A null, empty or blank motivation gives the label
      // "Declined"; any other text gives "Declined Motivated".
      await UpdateScoreCardStatus(scoreCard.Id, ScoreCardStatus.RejectedByMarker, motivation, memberId, markerId);
      await TrackScoreCardEvent("scorecard_declined", scoreCard, (!string.IsNullOrWhiteSpace(motivation)) ? "Declined Motivated" : "Declined").ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);
    }

    [Obsolete]
    public async Task DeclineScoreCardAsync(int scoreCardId, string motivation, int memberId, int markerId)
    {
      await DeclineScoreCardAsync(new ScoreCard { Id = scoreCardId }, motivation, memberId, markerId).ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);
    }

    public async Task<GetHandicapIndexSummaryReponse> GetHandicapIndexSummary()
    {
      var response = await _apiHelper.MakeGet<GetHandicapIndexSummaryReponse>("/api/score/1.0/GetHandicapIndexSummary").ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);
      return response;
    }

    /// <summary>
    /// Values go as parameters with no body; the status is sent as its numeric enum value.
    /// </summary>
    private async Task UpdateScoreCardStatus(int scoreCardId, ScoreCardStatus newStatus, string comment, int memberId, int markerId)
    {
      // The body is null and the values go as parameters. The profile eviction after it uses the
      // memberId argument, not a field of the card, so callers must pass the owner's id for the
      // right profile to be cleared.
      await _apiHelper.MakePost<Responses.BaseResponse>("/api/score/1.0/ChangeScoreCardStatus", null, new Dictionary<string, string>
      {
        {"Id", scoreCardId.ToString()},
        {"StatusNumber", ((int)newStatus).ToString()},
        {"Comment", comment}
      })
      .ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);

      // Remove profile from cache as it should be refreshed.
      await cache.RemoveAsync<Profile>(string.Format("Profile:{0}", memberId.ToString()));
    }

    public async Task<Responses.BinaryResponse> GetScoringRecordImageAsync(ImageSize size, ImageType type, decimal scale)
    {
      // Enum names are lowercased. Scale is formatted with the invariant culture, so 1.5 is always
      // sent as "1.5", unlike the culture-dependent handicap text in tracking.
      var response = await _apiHelper.MakeGet<Responses.BinaryResponse>("/api/score/1.0/GetScoringRecord", parameters: new Dictionary<string, string>
      {
        {"imagesize", size.ToString().ToLower()},
        {"imagetype", type.ToString().ToLower()},
        {"scale", scale.ToString("G", System.Globalization.CultureInfo.InvariantCulture) }
      }).ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);

      return response;
    }
  }
}
