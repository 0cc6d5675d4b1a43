/*
 * Holds one round's score card: player, course, loop, tee, marker links, status, date, handicap
 * figures, and two per-hole score lists, one for the player and one for the markee. Stableford and
 * the handicap classification are computed on each read from stored fields. CanSubmit and
 * HasUnplayedHoles treat a score with NumberOfStrokes 0 as an unplayed hole.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MideNex.Shared.Enums;
using MideNex.Shared.Extensions;
using MideNex.Shared.Helpers;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime.Serialization;
using MideNex.Shared.Converters;
using MideNex.Shared.Models.Course;

namespace MideNex.Shared.Models.ScoreCard
{
    public class ScoreCard : BaseModel
    {
        /// <summary>
        /// Both score lists start empty, so a fresh card reports no scores rather than null.
        /// </summary>
        public ScoreCard()
        {
            Scores = new List<Score>();
            ScoresOfMarkee = new List<Score>();
        }

        public int MemberId { get; set; }

        public CourseSummary Course { get; set; }

        public int LoopId { get; set; }

        public string LoopName { get; set; }

        public Tee Tee { get; set; }

        public Guid TimelineGuid { get; set; }

        public bool IsQualifying { get; set; }

        public string CardNumber { get; set; }

        public MemberSummary Marker { get; set; }

        public MemberSummary MarkingFor { get; set; }

        public Source Source { get; set; }

        public ScoreCardStatus Status { get; set; }

        public DateTime Date { get; set; }

        public List<Score> Scores { get; set; }
        public List<Score> ScoresOfMarkee { get; set; }

        public int PlayingHandicap { get; set; }

        public decimal HandicapBeforeScoreCard { get; set; }

        public decimal ScoreDifferential { get; set; }

        public bool IsCompetition { get; set; }

        public string Remark { get; set; }

        [JsonConverter(typeof(JsonNullableConverter<decimal?>))]
        public decimal? PCC { get; set; }

        /// <summary>
        /// Recomputed from HandicapBeforeScoreCard by the helper on every read.
        /// </summary>
        public HandicapClassification HandicapBeforeScoreCardClassification => HandicapClassificationHelper.GetHandicapClassification(this.HandicapBeforeScoreCard);

        public string ShareUrl { get; set; }

        public decimal HandicapAfterApproval { get; set; }

        public MemberSummary MemberSummary { get; set; }

        public string Comment { get; set; }

        /// <summary>
        /// Sums each score's Stableford points, or gives 0 when Scores is null. With exactly nine
        /// scores 18 is added, e.g. nine scores totalling 16 give 34.
        /// </summary>
        public int? Stableford
        {
            get
            {
                if (Scores == null)
                {
                    return 0;
                }
                var stableford = Scores.Select(s => s.Stableford).Sum();
                if (Scores.Count == 9) stableford += 18;
                return stableford;
            }
        }

        public int StablefordSum { get; set; }

        public int AdjustedGrossScore { get; set; }
        public int StrokeSum { get; set; }

        /// <summary>
        /// Requires three things: at least nine scores; no zero-stroke score on a hole with
        /// SortOrder up to 10 (scores without a Hole are skipped in that check); and every
        /// zero-stroke score placed after the last played one, in list order. Example with 18
        /// scores: holes 1 to 10 played and 11 to 18 at 0 give a first unplayed index of 10, above
        /// the last played index of 9, so the result is true. Playing hole 12 as well moves the
        /// last played index to 11, so the result is false.
        /// </summary>
        public bool CanSubmit()
        {
            if (Scores == null || Scores.Count < 9)
            {
                return false;
            }

            var scoresBefore = !Scores.Any(c => c.Hole != null && c.Hole.SortOrder <= 10 && c.NumberOfStrokes == 0);
            var firstUnplayedIndex = Scores.FindIndex(c => c.NumberOfStrokes == 0);
            var lastPlayedIndex = Scores.FindLastIndex(c => c.NumberOfStrokes > 0);
            return scoresBefore && (firstUnplayedIndex == -1 || firstUnplayedIndex > lastPlayedIndex);
        }

        public bool HasUnplayedHoles()
        {
            // A null Scores list gives false, because the null result does not equal true.
            return Scores?.Any(c => c.NumberOfStrokes == 0) == true;
        }

        /// <summary>
        /// Date is replaced by its UtcToLocal result once deserialization finishes.
        /// </summary>
        [OnDeserialized]
        internal void OnDeserializedMethod(StreamingContext context)
        {
            this.Date = this.Date.UtcToLocal();
        }
    }
}
