/*
 * Validates one foreign scorecard per case and requires errors on exactly the changed property and
 * nothing else. Where a code is given, every error must carry it. The base card sits on the lower
 * edge of each range, and the edge cases move one value just past it. This pins the inclusive
 * ranges: course rate 20 to 90, slope 55 to 155, par 27 to 90.
 */
using System.Collections.Generic;
using System.Linq;
using MideNex.ForeignScorecard.Domain.Entities;
using MideNex.Shared.Models;
using MideNex.Shared.Models.Course;
using MideNex.Shared.Models.ScoreCard;
using Xunit;

namespace MideNex.Tests.ForeignScorecard
{
    public class ForeignScoreCardValidatorTests
    {
        /// <summary>
        /// A complete qualifying 18-hole card, with each range at its lower edge, then changed as the case says.
        /// </summary>
        private static ForeignScoreCard Card(string change)
        {
            // The base card is valid on its own, as the "lower edges" case requires, so any error
            // in a case comes from its change alone.
            var card = new ForeignScoreCard
            {
                Country = new Country { Id = 1 }, CourseName = "Old Course", LoopName = "Old", Holes = 18,
                CourseRate = 20m, SlopeRate = 55, Par = 27, Stableford = 30, IsQualifying = true,
                Marker = new MemberSummary { FullName = "Jan" },
                HoleScores = Enumerable.Range(0, 18).Select(i => new Score { NumberOfStrokes = 4 }).ToList()
            };
            switch (change)
            {
                case "upper edges": card.CourseRate = 90m; card.SlopeRate = 155; card.Par = 90; break;
                // A card without a marker passes only when it is not qualifying. The "no marker"
                // case keeps it qualifying and fails with 904.
                case "no marker, not qualifying": card.Marker = null; card.IsQualifying = false; break;
                case "no marker": card.Marker = null; break;
                case "no country": card.Country = null; break;
                case "no course": card.CourseName = ""; break;
                case "no loop": card.LoopName = ""; break;
                case "course rate low": card.CourseRate = 19.9m; break;
                case "course rate high": card.CourseRate = 90.1m; break;
                case "slope low": card.SlopeRate = 54; break;
                case "slope high": card.SlopeRate = 156; break;
                case "par low": card.Par = 26; break;
                case "par high": card.Par = 91; break;
                case "no stableford": card.Stableford = 0; break;
                case "no holes": card.Holes = 0; break;
                // The error is expected on the indexed path of that single hole, not on the hole
                // list.
                case "hole without strokes": card.HoleScores[5].NumberOfStrokes = 0; break;
            }
            return card;
        }

        /// <summary>
        /// A null code leaves the error code unchecked, as for the hole count and the strokes of a
        /// hole.
        /// </summary>
        [Theory]
        [InlineData("lower edges", null, null)]
        [InlineData("upper edges", null, null)]
        [InlineData("no marker, not qualifying", null, null)]
        [InlineData("no marker", "Marker", "904")]
        [InlineData("no country", "Country", "908")]
        [InlineData("no course", "CourseName", "907")]
        [InlineData("no loop", "LoopName", "906")]
        [InlineData("course rate low", "CourseRate", "901")]
        [InlineData("course rate high", "CourseRate", "901")]
        [InlineData("slope low", "SlopeRate", "902")]
        [InlineData("slope high", "SlopeRate", "902")]
        [InlineData("par low", "Par", "903")]
        [InlineData("par high", "Par", "903")]
        [InlineData("no stableford", "Stableford", "905")]
        [InlineData("no holes", "Holes", null)]
        [InlineData("hole without strokes", "HoleScores[5].NumberOfStrokes", null)]
        public void A_foreign_card_fails_only_on_the_broken_value_with_its_code(string change, string property, string code)
        {
            var errors = new ForeignScoreCardValidator().Validate(Card(change)).Errors;

            // Property names are made distinct, so several errors on one property still count as
            // that one property.
            Assert.Equal(property == null ? new string[0] : new[] { property }, errors.Select(e => e.PropertyName).Distinct());
            if (code != null)
                Assert.All(errors, e => Assert.Equal(code, e.ErrorCode));
        }
    }
}
