/*
 * Unit tests that check shared date and scoring logic on small hand-built cards and dates,
 * asserting each calculation or text result directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MideNex.Shared.Logic;
using MideNex.Shared.Models.Course;
using MideNex.Shared.Models.ScoreCard;
using MideNex.ViewModels.MyGame.Scores;
using Xunit;

namespace MideNex.Tests.Shared
{
    public class CalculationTests
    {
        [Theory]
        [InlineData("2024-06-09", 23)]
        [InlineData("2024-06-10", 24)]
        public void The_age_goes_up_on_the_birthday(string today, int age)
        {
            // Born 2000-06-10, the person is 23 on 2024-06-09 and turns 24 only on 2024-06-10.
            Assert.Equal(age, DateCalculations.GetAgeInYears(new DateTime(2000, 6, 10), DateTime.Parse(today)));
        }

        [Fact]
        public void A_card_counts_each_result_once_and_a_hole_in_one_as_nothing_else()
        {
            Score S(int par, int strokes) => new Score { Hole = new Hole { Par = par }, NumberOfStrokes = strokes };
            // Against par, 4/3 is the birdie, 5/3 and 4/2 are the eagles, and all four one-stroke
            // holes count only as holes in one, even those two or three under par.
            var card = new ScoreCard
            {
                Scores = new List<Score> { S(4, 3), S(5, 3), S(4, 2), S(5, 2), S(5, 2), S(5, 2), S(6, 3), S(3, 1), S(2, 1), S(4, 1), S(5, 1), S(4, 4) }
            };

            Assert.Equal(1, AchievementCalculations.GetBirdiesOnCard(card));
            Assert.Equal(2, AchievementCalculations.GetEaglesOnCard(card));
            Assert.Equal(3, AchievementCalculations.GetAlbatrossesOnCard(card));
            Assert.Equal(4, AchievementCalculations.GetHoleInOnesOnCard(card));
        }

        [Fact]
        public void A_card_with_an_unplayed_hole_before_a_played_one_cannot_be_submitted()
        {
            // Holes 1 to 10 always get 4 strokes and 0 strokes marks an unplayed hole, so Card(12)
            // leaves hole 11 empty before a played 12, while Card(11, 12) has no gap.
            ScoreCard Card(params int[] played) => new ScoreCard { Scores = Enumerable.Range(1, 18)
                .Select(i => new Score { Hole = new Hole { SortOrder = i }, NumberOfStrokes = played.Contains(i) || i <= 10 ? 4 : 0 }).ToList() };

            Assert.False(Card(12).CanSubmit());
            Assert.True(Card(11, 12).CanSubmit());
        }

        [Fact]
        public void The_markees_total_is_marked_adjusted_by_the_markees_own_scores()
        {
            var card = new ScoreCard
            {
                Scores = new List<Score> { new Score { NumberOfStrokes = 9, AdjustedStrokes = 7 } },
                ScoresOfMarkee = new List<Score> { new Score { NumberOfStrokes = 5, AdjustedStrokes = 5 } }
            };

            // Passing true gives the markee's total of 5; false gives the card's own 9 strokes
            // followed by "> ".
            Assert.Equal("5", card.GetTotalHitsText(true));
            Assert.Equal("9 > ", card.GetTotalHitsText(false));
        }
    }
}
