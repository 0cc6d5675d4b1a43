/*
 * Immutable row of handicap-history data whose public readonly fields can be set only through the
 * constructor. Json.NET uses the JsonConstructor and binds incoming keys to its parameters by
 * name, ignoring case.
 */
using System;
using Newtonsoft.Json;

namespace MideNex.Shared.Models.ScoreCard
{
    public class HandicapSummary
    {
        public readonly int ScoreCardId;
        public readonly bool IsUsedInCalculation;
        public readonly DateTime Date;
        public readonly string CourseName;
        public readonly decimal ScoreDifferential;
        public readonly int AdjustedGrossScore;
        public readonly string PCC;
        public readonly decimal HandicapIndex;
        public readonly bool IsExceptional;

        /// <summary>
        /// The parameter names fix which JSON keys are read: scoreCardId matches ScoreCardId, but
        /// adjusted_gross_score and handicap_index need those underscored keys. A key that is
        /// absent leaves its parameter at its default, such as 0 or false.
        /// </summary>
        [JsonConstructor]
        public HandicapSummary(int scoreCardId, bool isUsedInCalculation, DateTime date, string courseName, decimal scoreDifferential, int adjusted_gross_score, string pcc, decimal handicap_index, bool isExceptional)
        {
            IsExceptional = isExceptional;
            ScoreCardId = scoreCardId;
            IsUsedInCalculation = isUsedInCalculation;
            Date = date;
            CourseName = courseName;
            ScoreDifferential = scoreDifferential;
            AdjustedGrossScore = adjusted_gross_score;
            PCC = pcc;
            HandicapIndex = handicap_index;
        }
    }
}
