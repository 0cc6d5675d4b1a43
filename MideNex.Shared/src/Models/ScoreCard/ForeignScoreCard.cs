/*
 * Holds one score card entered for a round played elsewhere, with its course data, per-hole scores
 * and marker. Marker links a MemberSummary while CustomMarker holds free text, and the two are set
 * independently.
 */
using MideNex.Shared.Enums;

namespace MideNex.Shared.Models.ScoreCard
{
    using System;
    using System.Collections.Generic;
    using Course;

    public class ForeignScoreCard : BaseModel
    {
        public DateTime Date { get; set; }
        public Country Country { get; set; }
        public string CourseName { get; set; }
        public string LoopName { get; set; }
        public int Holes { get; set; }
        public Tee Tee { get; set; }
        public decimal CourseRate { get; set; }
        public int SlopeRate { get; set; }
        public int Par { get; set; }
        public int Stableford { get; set; }
        /// <summary>
        /// Null until assigned; no default list is created.
        /// </summary>
        public List<Score> HoleScores { get; set; }
        public bool IsQualifying { get; set; }
        public MemberSummary Marker { get; set; }
        public string CustomMarker { get; set; }
    }
}
